// Stand-in for the cockpit's I/O boards: plays SimCards mother boards with their daughter boards
// over UDP on loopback, one address per mother (127.0.0.2, 127.0.0.3, ...), sending to the host
// port of its panel. The telegram layouts come from the driver (ConsS and the board enums).
using SimCards;
using SimDefinitions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    /// <summary>
    /// One simulated mother board and its daughters. Inputs are active low: idle inputs read 1.
    /// </summary>
    public class SimBoard : IDisposable
    {
        #region Members

        // presence bit of each daughter, in the order the mother reads byte 5
        private static readonly Dictionary<string, DaughterPos> mdPresence = new Dictionary<string, DaughterPos>
        {
            { "DV3", DaughterPos.DV1 }, { "DV4", DaughterPos.DV2 }, { "SRV", DaughterPos.DV3 },
            { "DY1", DaughterPos.DV4 }, { "ADC", DaughterPos.ADC }, { "DY2", DaughterPos.SRV }
        };
        private static readonly Dictionary<string, byte> mdFeatures = new Dictionary<string, byte>
        {
            { "PWM1", ConsS.FEAT_PWM_CH1 }, { "PWM2", ConsS.FEAT_PWM_CH2 }, { "NGMIP", ConsS.FEAT_NG_MIP }
        };

        private readonly UdpClient moUdp;
        private readonly IPEndPoint moHostEp;
        private readonly object moLock = new object();
        private readonly Dictionary<string, BitArray> mdInputs = new Dictionary<string, BitArray>();
        private readonly ushort[] maPots = new ushort[5];
        private byte miPresence;
        private byte miFeatures;

        public int Number { get; }
        public IPAddress Address { get; }

        /// <summary>
        /// Each telegram received from the program, decoded as one line.
        /// </summary>
        public event Action<string> Received;

        #endregion

        #region Constructors

        /// <summary>
        /// Board iNumber (1, 2, …) at 127.0.0.(iNumber+1):iClientPort, sending to 127.0.0.1:iHostPort,
        /// with the daughters (DV1, DV2 inputs; DV3, DV4 outputs; SRV; DY1, DY2; ADC) and features
        /// (PWM1, PWM2, NGMIP) named in lOptions.
        /// </summary>
        public SimBoard(int iNumber, int iHostPort, int iClientPort, IEnumerable<string> lOptions)
        {
            Number = iNumber;
            Address = IPAddress.Parse("127.0.0." + (iNumber + 1));
            moHostEp = new IPEndPoint(IPAddress.Loopback, iHostPort);
            mdInputs["MB"] = new BitArray(64, true);
            foreach (string sOpt in lOptions.Select(item => item.ToUpperInvariant()))
            {
                if (mdFeatures.ContainsKey(sOpt)) miFeatures |= mdFeatures[sOpt];
                else SetDaughter(sOpt, true);
            }
            moUdp = new UdpClient(new IPEndPoint(Address, iClientPort));
            UdpReceiver.Start(moUdp, (aTel, oFrom) =>
            {
                if (aTel.Length >= ConsS.TEL_LENGTH) Received?.Invoke("B" + Number + " " + Decode(aTel));
            });
        }

        #endregion

        #region Inputs

        /// <summary>
        /// Closes (bPressed) or opens input iIO (1-64) of the mother ("MB") or of input daughter DV1/DV2.
        /// </summary>
        public void SetInput(string sBoard, int iIO, bool bPressed)
        {
            lock (moLock) mdInputs[sBoard][iIO - 1] = !bPressed;
        }

        public void SetPot(int iPot, ushort iVal)
        {
            lock (moLock) maPots[iPot] = iVal;
        }

        public void SetDaughter(string sName, bool bOn)
        {
            lock (moLock)
            {
                if (sName == "DV1" || sName == "DV2")
                {
                    if (bOn && !mdInputs.ContainsKey(sName)) mdInputs[sName] = new BitArray(64, true);
                    if (!bOn) mdInputs.Remove(sName);
                }
                else if (mdPresence.TryGetValue(sName, out DaughterPos iPos))
                {
                    if (bOn) miPresence |= (byte)(1 << (int)iPos);
                    else miPresence &= (byte)~(1 << (int)iPos);
                }
                else throw new ArgumentException("unknown daughter or feature: " + sName);
            }
        }

        /// <summary>
        /// Sends the mother's telegram, then one of each input daughter.
        /// </summary>
        public void Send()
        {
            lock (moLock)
            {
                foreach (KeyValuePair<string, BitArray> oBoard in mdInputs)
                {
                    byte[] aTel = new byte[ConsS.TEL_LENGTH];
                    ConsS.SCTEL_HEAD.CopyTo(aTel, 0);
                    aTel[2] = 0xB0;
                    aTel[3] = (byte)Number;
                    aTel[4] = (byte)(oBoard.Key == "MB" ? InputsSource.SCMB : oBoard.Key == "DV1" ? InputsSource.Dig64IDaughter1 : InputsSource.Dig64IDaughter2);
                    aTel[5] = miPresence;
                    aTel[ConsS.FEATURES_BYTE] = miFeatures;
                    oBoard.Value.CopyTo(aTel, 8);
                    for (int i = 0; i < maPots.Length; i++) BitConverter.GetBytes(maPots[i]).CopyTo(aTel, 16 + 2 * i);
                    moUdp.Send(aTel, aTel.Length, moHostEp);
                }
            }
        }

        #endregion

        #region Outputs

        /// <summary>
        /// One telegram from the program as text: board, then outputs on, display digits with
        /// point and brightness, servo position or backlight level.
        /// </summary>
        public static string Decode(byte[] aTel)
        {
            string sBoard = ((SimCardBoardID)aTel[2]) switch
            {
                SimCardBoardID.SCMB => "MB",
                SimCardBoardID.DV3 => "DV3",
                SimCardBoardID.DV4 => "DV4",
                SimCardBoardID.SRV => "SRV",
                SimCardBoardID.DY1 => "DY1",
                SimCardBoardID.DY2 => "DY2",
                _ => "ID" + aTel[2]
            };
            switch ((OutType)aTel[3])
            {
                case OutType.DigOut:
                    BitArray oOuts = new BitArray(aTel.Skip(4).Take(8).ToArray());
                    var lOn = Enumerable.Range(1, 64).Where(i => oOuts[i - 1]).ToList();
                    return sBoard + " outputs on: " + (lOn.Count == 0 ? "none" : string.Join(" ", lOn));
                case OutType.Displays:
                    int iFirst = (aTel[4] - 1) * 8 + 1;
                    StringBuilder oText = new StringBuilder();
                    for (int i = 0; i < 8; i++) oText.Append(" " + (iFirst + i) + "=" + DecodeDigit(aTel[5 + i]));
                    return sBoard + " displays" + oText + " brightness " + aTel[13];
                case OutType.Servos:
                    return sBoard + " servo " + aTel[4] + " = " + aTel[5] + " speed " + aTel[6];
                case OutType.Backlight:
                    return sBoard + " backlight " + aTel[4] + " = " + aTel[5];
                default:
                    return sBoard + " unknown telegram " + BitConverter.ToString(aTel);
            }
        }

        /// <summary>
        /// The character whose seven-segment code the driver sends, "_" for blank, "?" for a
        /// shape of no character; a point follows when bit 7 is set.
        /// </summary>
        private static string DecodeDigit(byte iVal)
        {
            byte iSeg = (byte)(iVal & 0x7F);
            int iChar = iSeg == 0 ? '_' : Array.IndexOf(ConsS.ConvertAsciiToDisp, iSeg);
            return (iChar < 0 ? "?" : ((char)iChar).ToString()) + ((iVal & 0x80) != 0 ? "." : "");
        }

        public void Dispose()
        {
            moUdp.Client.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// The "board" mode: boards from the command line, a telegram of each every half second and
    /// after each typed line.
    /// </summary>
    public static class BoardStandIn
    {
        public static int Run(string[] args)
        {
            int iClientPort = SimCardsMger.ClientPort;
            List<SimBoard> lBoards = new List<SimBoard>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--client-port") { iClientPort = int.Parse(args[++i]); continue; }
                string[] aSpec = args[i].Split(',');
                SimBoard oBoard = new SimBoard(lBoards.Count + 1, int.Parse(aSpec[0]), iClientPort, aSpec.Skip(1));
                oBoard.Received += Console.WriteLine;
                lBoards.Add(oBoard);
                Console.WriteLine($"board {oBoard.Number} at {oBoard.Address}:{iClientPort} -> 127.0.0.1:{aSpec[0]}");
            }
            Console.WriteLine("type: press|release <board> [DV1|DV2] <io>, pot <board> <0-4> <value>, daughter <board> <name> on|off");
            using Timer oTimer = new Timer(_ => lBoards.ForEach(item => item.Send()), null, 0, 500);
            string sLine;
            while ((sLine = Console.ReadLine()) != null)
            {
                string[] a = sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (a.Length == 0) continue;
                    SimBoard oBoard = lBoards[int.Parse(a[1]) - 1];
                    switch (a[0])
                    {
                        case "press":
                        case "release":
                            oBoard.SetInput(a.Length > 3 ? a[2].ToUpperInvariant() : "MB", int.Parse(a[^1]), a[0] == "press");
                            break;
                        case "pot":
                            oBoard.SetPot(int.Parse(a[2]), ushort.Parse(a[3]));
                            break;
                        case "daughter":
                            oBoard.SetDaughter(a[2].ToUpperInvariant(), a[3] == "on");
                            break;
                        default:
                            Console.WriteLine("unknown command: " + a[0]);
                            continue;
                    }
                    oBoard.Send();
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            oTimer.Dispose();
            lBoards.ForEach(item => item.Dispose());
            return 0;
        }
    }
}
