// Stand-in for the maker's X-Plane connector library: an X-Plane client over X-Plane's own UDP protocol.
// Wire format (integers and floats little-endian, text ASCII, one UDP datagram each):
//   subscribe    "RREF\0" + int32 frequency + int32 index + dataref path, zero-padded to 400 bytes (413 bytes);
//                frequency 0 ends the subscription of that index
//   reply        "RREF" + 1 byte + n * (int32 index + float32 value)
//   command      "CMND\0" + command path
//   begin / end  "CMND\0" + command path + "/begin"  and  "CMND\0" + command path + "/end"
//   write        "DREF\0" + float32 value + dataref path, zero-padded to 500 bytes (509 bytes)
// A string dataref is a byte array: each character i is its own RREF of "path[i]"; the string is the
// bytes up to the first 0, one character per byte. The socket opens on first use (Subscribe or a
// command) on a free local port; replies come back to that port.

using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace XPGartevoConnector
{
    /// <summary>
    /// A numeric dataref.
    /// </summary>
    public class DataRefElement
    {
        public string DataRef { get; set; }
        public string Units { get; set; }
        public string Description { get; set; }
        /// <summary>Updates per second, used when Subscribe is given a frequency below 1.</summary>
        public int Frequency { get; set; } = 5;

        public static implicit operator DataRefElement(string sDataRef)
        {
            return sDataRef == null ? null : new DataRefElement { DataRef = sDataRef };
        }
    }

    /// <summary>
    /// A string dataref (an X-Plane byte array of StringLength characters).
    /// </summary>
    public class StringDataRefElement
    {
        public StringDataRefElement(string sDataRef, int iStringLength = 24)
        {
            DataRef = sDataRef;
            StringLength = iStringLength;
        }

        public string DataRef { get; set; }
        public int StringLength { get; set; }
        public int Frequency { get; set; } = 5;
    }

    /// <summary>
    /// An X-Plane command.
    /// </summary>
    public class XPlaneCommand
    {
        public XPlaneCommand(string sCommand, string sDescription = "")
        {
            Command = sCommand;
            Description = sDescription;
        }

        public string Command { get; }
        public string Description { get; }
    }

    /// <summary>
    /// X-Plane UDP client: subscribes datarefs, sends commands and writes datarefs.
    /// </summary>
    public class XPlaneConnector : IDisposable
    {
        #region Fields
        /// <summary>
        /// The numbered commands that BeginCommand(float)/EndCommand(float) take. The number names a
        /// held Zibo command; 71-75 are the commands the other copy of the same caller names, the rest
        /// are named here after what their caller does.
        /// </summary>
        private static readonly Dictionary<int, XPlaneCommand> mdCommandsById = new Dictionary<int, XPlaneCommand>
        {
            [10] = new XPlaneCommand("laminar/B738/toggle_switch/fire_test_fault", "Fire test switch held at FAULT/INOP"),
            [11] = new XPlaneCommand("laminar/B738/toggle_switch/fire_test_fire", "Fire test switch held at OVHT/FIRE"),
            [12] = new XPlaneCommand("laminar/B738/toggle_switch/extinguisher_test_1", "Extinguisher test switch held at 1"),
            [13] = new XPlaneCommand("laminar/B738/toggle_switch/extinguisher_test_2", "Extinguisher test switch held at 2"),
            [52] = new XPlaneCommand("laminar/B738/push/button_alt_horn_cutout", "Altitude horn cutout"),
            [60] = new XPlaneCommand("laminar/B738/push/button_attendant_call", "Attendant call"),
            [61] = new XPlaneCommand("laminar/B738/push/button_ground_call", "Ground call"),
            [62] = new XPlaneCommand("laminar/B738/spring_toggle_switch/APU_start", "APU switch held at START"),
            [70] = new XPlaneCommand("laminar/B738/push/button_le_devices_test", "LE devices test"),
            [71] = ZiboCommands.B738_stall_warning_test_1,
            [72] = ZiboCommands.B738_stall_warning_test_2,
            [73] = ZiboCommands.B738_button_switch_cover07,
            [74] = ZiboCommands.B738_button_switch_cover08,
            [75] = ZiboCommands.B738_toggle_switch_irs_dspl_sel_right,
        };

        private readonly object moSync = new object();
        private readonly string msName;
        private readonly IPEndPoint moTarget;
        private readonly Dictionary<string, Subscription> mdByPath = new Dictionary<string, Subscription>();
        private readonly Dictionary<int, Subscription> mdByIndex = new Dictionary<int, Subscription>();
        private UdpClient moUdp;
        private IPEndPoint moLocalEP;
        private int miNextIndex;
        private bool mbDisposed;
        #endregion

        #region Constructor
        /// <summary>
        /// Nothing is sent until the first Subscribe or command.
        /// </summary>
        public XPlaneConnector(string sName, string sIP, int iPort)
        {
            msName = sName;
            moTarget = new IPEndPoint(IPAddress.Parse(sIP), iPort);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The X-Plane address, set once the socket is open; null before and after Dispose.
        /// </summary>
        public IPEndPoint XplaneEP { get; private set; }

        /// <summary>
        /// The local endpoint of the socket; null while it is not open.
        /// </summary>
        public IPEndPoint LocalEP()
        {
            return moLocalEP;
        }
        #endregion

        #region Subscriptions
        /// <summary>
        /// Subscribes a numeric dataref; oOnChange gets the first value and every change. Disposing the
        /// result ends this subscription (X-Plane is told when no one else holds the dataref).
        /// </summary>
        public IDisposable Subscribe(DataRefElement oElement, int iFrequency, Action<DataRefElement, float> oOnChange)
        {
            Action<float> oCallback = fVal => oOnChange(oElement, fVal);
            return AddListener(oElement.DataRef, iFrequency < 1 ? oElement.Frequency : iFrequency, 0, oCallback);
        }

        /// <summary>
        /// Subscribes a string dataref, one RREF per character; oOnChange gets each new string.
        /// </summary>
        public IDisposable Subscribe(StringDataRefElement oElement, int iFrequency, Action<StringDataRefElement, string> oOnChange)
        {
            Action<string> oCallback = sVal => oOnChange(oElement, sVal);
            return AddListener(oElement.DataRef, iFrequency < 1 ? oElement.Frequency : iFrequency, oElement.StringLength, oCallback);
        }

        /// <summary>
        /// Last value received for a subscribed dataref, float.MinValue when none is known.
        /// </summary>
        public float GetDataRefVal(string sDataRef)
        {
            lock (moSync)
            {
                return mdByPath.TryGetValue(sDataRef, out Subscription oSub) && oSub.mbHasValue && oSub.mabChars == null ? oSub.mfValue : float.MinValue;
            }
        }

        /// <summary>
        /// Last value of a subscribed dataref as text: the string of a string dataref, the number
        /// (invariant culture) of a numeric one, "" when none is known.
        /// </summary>
        public string GetDataRefValStr(string sDataRef)
        {
            lock (moSync)
            {
                if (!mdByPath.TryGetValue(sDataRef, out Subscription oSub) || !oSub.mbHasValue)
                {
                    return string.Empty;
                }
                return oSub.mabChars != null ? oSub.Text() : oSub.mfValue.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// iChars is 0 for a numeric dataref, else the length of the string dataref.
        /// </summary>
        private IDisposable AddListener(string sPath, int iFrequency, int iChars, Delegate oCallback)
        {
            Subscription oSub;
            lock (moSync)
            {
                if (!EnsureOpen())
                {
                    return new Listener(this, null, null);
                }
                if (!mdByPath.TryGetValue(sPath, out oSub))
                {
                    oSub = new Subscription { msPath = sPath, miFirstIndex = miNextIndex, miCount = Math.Max(iChars, 1) };
                    oSub.mabChars = iChars > 0 ? new byte[iChars] : null;
                    miNextIndex += oSub.miCount;
                    mdByPath[sPath] = oSub;
                    for (int i = 0; i < oSub.miCount; i++)
                    {
                        mdByIndex[oSub.miFirstIndex + i] = oSub;
                        SendRref(iFrequency, oSub.miFirstIndex + i, iChars > 0 ? sPath + "[" + i + "]" : sPath);
                    }
                }
                oSub.mlCallbacks.Add(oCallback);
            }
            // A later subscriber to a dataref that already has a value gets it at once.
            if (oSub.mbHasValue)
            {
                Invoke(oSub, oCallback);
            }
            return new Listener(this, oSub, oCallback);
        }

        private void RemoveListener(Subscription oSub, Delegate oCallback)
        {
            lock (moSync)
            {
                oSub.mlCallbacks.Remove(oCallback);
                if (oSub.mlCallbacks.Count > 0 || !mdByPath.Remove(oSub.msPath))
                {
                    return;
                }
                for (int i = 0; i < oSub.miCount; i++)
                {
                    mdByIndex.Remove(oSub.miFirstIndex + i);
                    SendRref(0, oSub.miFirstIndex + i, oSub.mabChars != null ? oSub.msPath + "[" + i + "]" : oSub.msPath);
                }
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Runs a command once.
        /// </summary>
        public void SendCommand(XPlaneCommand oCommand)
        {
            SendCommandText(oCommand?.Command);
        }

        /// <summary>
        /// Starts holding a command (until EndCommand).
        /// </summary>
        public void BeginCommand(XPlaneCommand oCommand)
        {
            if (oCommand != null) SendCommandText(oCommand.Command + "/begin");
        }

        /// <summary>
        /// Releases a command held by BeginCommand.
        /// </summary>
        public void EndCommand(XPlaneCommand oCommand)
        {
            if (oCommand != null) SendCommandText(oCommand.Command + "/end");
        }

        /// <summary>
        /// Starts holding the numbered command (see mdCommandsById); an unknown number does nothing.
        /// </summary>
        public void BeginCommand(float fCommandId)
        {
            if (mdCommandsById.TryGetValue((int)fCommandId, out XPlaneCommand oCommand)) BeginCommand(oCommand);
        }

        /// <summary>
        /// Releases the numbered command.
        /// </summary>
        public void EndCommand(float fCommandId)
        {
            if (mdCommandsById.TryGetValue((int)fCommandId, out XPlaneCommand oCommand)) EndCommand(oCommand);
        }

        /// <summary>
        /// Writes a numeric dataref.
        /// </summary>
        public void SetDataRefValue(string sDataRef, float fValue)
        {
            byte[] abMsg = new byte[509];
            Encoding.ASCII.GetBytes("DREF\0").CopyTo(abMsg, 0);
            BinaryPrimitives.WriteSingleLittleEndian(abMsg.AsSpan(5), fValue);
            Encoding.ASCII.GetBytes(sDataRef, 0, Math.Min(sDataRef.Length, 499), abMsg, 9);
            lock (moSync)
            {
                if (EnsureOpen()) Send(abMsg);
            }
        }

        private void SendCommandText(string sCommand)
        {
            if (sCommand == null)
            {
                return;
            }
            lock (moSync)
            {
                if (EnsureOpen()) Send(Encoding.ASCII.GetBytes("CMND\0" + sCommand));
            }
        }
        #endregion

        #region Socket
        /// <summary>
        /// Opens the socket and starts the receive loop on first use. Call under moSync.
        /// </summary>
        private bool EnsureOpen()
        {
            if (mbDisposed)
            {
                return false;
            }
            if (moUdp == null)
            {
                moUdp = new UdpClient(new IPEndPoint(moTarget.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
                // room for the replies to many subscriptions at once
                moUdp.Client.ReceiveBufferSize = 4 << 20;
                moLocalEP = (IPEndPoint)moUdp.Client.LocalEndPoint;
                XplaneEP = moTarget;
                UdpClient oUdp = moUdp;
                new Thread(() => ReceiveLoop(oUdp)) { IsBackground = true, Name = msName + " X-Plane receive" }.Start();
            }
            return true;
        }

        private void SendRref(int iFrequency, int iIndex, string sPath)
        {
            byte[] abMsg = new byte[413];
            Encoding.ASCII.GetBytes("RREF\0").CopyTo(abMsg, 0);
            BinaryPrimitives.WriteInt32LittleEndian(abMsg.AsSpan(5), iFrequency);
            BinaryPrimitives.WriteInt32LittleEndian(abMsg.AsSpan(9), iIndex);
            Encoding.ASCII.GetBytes(sPath, 0, Math.Min(sPath.Length, 399), abMsg, 13);
            Send(abMsg);
        }

        private void Send(byte[] abMsg)
        {
            try
            {
                moUdp?.Send(abMsg, abMsg.Length, moTarget);
            }
            catch (SocketException)
            {
                // UDP: a datagram X-Plane does not get is simply lost.
            }
        }

        private void ReceiveLoop(UdpClient oUdp)
        {
            IPEndPoint oFrom = null;
            while (true)
            {
                byte[] abData;
                try
                {
                    abData = oUdp.Receive(ref oFrom);
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.ConnectionReset)
                {
                    continue;
                }
                catch (Exception)
                {
                    return; // socket closed by Dispose
                }
                if (abData.Length < 5 || Encoding.ASCII.GetString(abData, 0, 4) != "RREF")
                {
                    continue;
                }
                var lChanged = new List<Subscription>();
                lock (moSync)
                {
                    for (int i = 5; i + 8 <= abData.Length; i += 8)
                    {
                        int iIndex = BinaryPrimitives.ReadInt32LittleEndian(abData.AsSpan(i));
                        float fVal = BinaryPrimitives.ReadSingleLittleEndian(abData.AsSpan(i + 4));
                        if (!mdByIndex.TryGetValue(iIndex, out Subscription oSub))
                        {
                            continue;
                        }
                        if (oSub.Update(iIndex - oSub.miFirstIndex, fVal) && !lChanged.Contains(oSub))
                        {
                            lChanged.Add(oSub);
                        }
                    }
                }
                foreach (Subscription oSub in lChanged)
                {
                    Invoke(oSub, null);
                }
            }
        }

        /// <summary>
        /// Calls oOnly, or every callback of oSub when oOnly is null, with oSub's current value, outside
        /// the lock. A callback's exception does not stop the others.
        /// </summary>
        private void Invoke(Subscription oSub, Delegate oOnly)
        {
            Delegate[] aCallbacks;
            float fVal;
            string sVal;
            lock (moSync)
            {
                aCallbacks = oOnly != null ? new[] { oOnly } : oSub.mlCallbacks.ToArray();
                fVal = oSub.mfValue;
                sVal = oSub.mabChars != null ? oSub.Text() : null;
            }
            foreach (Delegate oCallback in aCallbacks)
            {
                try
                {
                    if (oCallback is Action<float> oFloatCb) oFloatCb(fVal);
                    else ((Action<string>)oCallback)(sVal);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Ends every subscription at X-Plane (RREF with frequency 0) and closes the socket.
        /// </summary>
        public void Dispose()
        {
            lock (moSync)
            {
                if (mbDisposed)
                {
                    return;
                }
                mbDisposed = true;
                foreach (KeyValuePair<int, Subscription> oPair in mdByIndex)
                {
                    Subscription oSub = oPair.Value;
                    SendRref(0, oPair.Key, oSub.mabChars != null ? oSub.msPath + "[" + (oPair.Key - oSub.miFirstIndex) + "]" : oSub.msPath);
                }
                mdByIndex.Clear();
                mdByPath.Clear();
                moUdp?.Close();
                moUdp = null;
                moLocalEP = null;
                XplaneEP = null;
            }
        }
        #endregion

        #region Nested types
        /// <summary>
        /// One subscribed dataref: its RREF indices, last value and callbacks.
        /// </summary>
        private sealed class Subscription
        {
            public string msPath;
            public int miFirstIndex;
            public int miCount;
            public byte[] mabChars;
            public float mfValue;
            public bool mbHasValue;
            public readonly List<Delegate> mlCallbacks = new List<Delegate>();

            /// <summary>
            /// Stores a received value (character iPos of a string dataref); true when it changed.
            /// </summary>
            public bool Update(int iPos, float fVal)
            {
                bool bFirst = !mbHasValue;
                mbHasValue = true;
                if (mabChars == null)
                {
                    bool bChanged = bFirst || !mfValue.Equals(fVal);
                    mfValue = fVal;
                    return bChanged;
                }
                byte bChar = (byte)(int)fVal;
                if (mabChars[iPos] == bChar)
                {
                    return bFirst;
                }
                mabChars[iPos] = bChar;
                return true;
            }

            public string Text()
            {
                int iLen = Array.IndexOf(mabChars, (byte)0);
                return Encoding.Latin1.GetString(mabChars, 0, iLen < 0 ? mabChars.Length : iLen);
            }
        }

        /// <summary>
        /// Returned by Subscribe: Dispose removes the callback.
        /// </summary>
        private sealed class Listener : IDisposable
        {
            private readonly XPlaneConnector moOwner;
            private readonly Subscription moSub;
            private Delegate moCallback;

            public Listener(XPlaneConnector oOwner, Subscription oSub, Delegate oCallback)
            {
                moOwner = oOwner;
                moSub = oSub;
                moCallback = oCallback;
            }

            public void Dispose()
            {
                Delegate oCallback = Interlocked.Exchange(ref moCallback, null);
                if (oCallback != null && moSub != null)
                {
                    moOwner.RemoveListener(moSub, oCallback);
                }
            }
        }
        #endregion
    }
}
