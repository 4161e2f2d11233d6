using SimCards;
using SimDefinitions.IFly;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VelneRex.Modules;
using VelneRex.Modules.FOVER;
using VelneRex.Modules.MIP;

namespace VelneRex.Links
{
    /// <summary>
    /// The link to iFly: "&lt;IFlyData field&gt; &lt;value&gt;" lines come in (arrays as values
    /// separated by commas) and each updates the snapshot that the panels get; the panels' inputs
    /// go out as "&lt;IFlyCommand&gt; &lt;value2&gt; &lt;value3&gt;". Maintained positions are
    /// remembered, per selector, and sent again when iFly comes back.
    /// </summary>
    public class IFlyLink : SimLink
    {
        #region Members

        private readonly object moLock = new object();
        private IFlyData moSnapshot;
        private readonly Dictionary<string, IFlyPanelCommand> mdPositions = new Dictionary<string, IFlyPanelCommand>();

        #endregion

        #region Constructors

        public IFlyLink(CylaRix oCylaRix, int iPort) : base(oCylaRix, iPort)
        {
            oCylaRix.ExternalDigitalInput += OnDigitalInput;
            oCylaRix.ExternalAnalogInput += OnAnalogInput;
        }

        #endregion

        #region Methods

        private void OnDigitalInput(SimMod_IDC oIdc, BoardPin oPin)
        {
            IFlyPanelCommand oCommand = oIdc.ReadIFlyInput(oPin, out bool bForget);
            string sKey = oIdc.Type + "/" + oIdc.Location + "/" + oPin.ConnectedCompID;
            if (bForget)
            {
                lock (moLock) mdPositions.Remove(oCommand?.SelectorKey ?? sKey);
            }
            Send(oCommand, sKey);
        }

        private void OnAnalogInput(SimMod_SCEth oPanel)
        {
            var lInputs = (oPanel as MIP)?.ReadIFlyAnalogInputs().Select(item => (item.Item2, item.Item3))
                ?? (oPanel as FWD_Overhead)?.ReadIFlyAnalogInputs().Select(item => (item.Item2.ToString(), item.Item3));
            foreach (var oInput in lInputs ?? Enumerable.Empty<(string, IFlyPanelCommand)>())
            {
                Send(oInput.Item2, oInput.Item1);
            }
        }

        /// <summary>
        /// Sends a command and those chained to it; a maintained one, or the reconnect state of a
        /// momentary one, is remembered under its selector.
        /// </summary>
        private void Send(IFlyPanelCommand oCommand, string sKey)
        {
            for (; oCommand != null; oCommand = oCommand.Next)
            {
                IFlyPanelCommand oPosition = oCommand.Maintained ? oCommand : oCommand.ReconnectState;
                if (oPosition != null)
                {
                    lock (moLock) mdPositions[oCommand.SelectorKey ?? sKey] = oPosition;
                }
                SendLine(Format(oCommand));
            }
        }

        private static string Format(IFlyPanelCommand oCommand)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", oCommand.Command, oCommand.Value2, oCommand.Value3);
        }

        /// <summary>
        /// The panels get the snapshot, and iFly the remembered positions.
        /// </summary>
        protected override void OnSimulatorConnected()
        {
            List<IFlyPanelCommand> lPositions;
            IFlyData oSnapshot;
            lock (moLock)
            {
                lPositions = mdPositions.Values.ToList();
                oSnapshot = moSnapshot;
            }
            moCylaRix.ReceiveIFlyData(oSnapshot);
            lPositions.ForEach(item => SendLine(Format(item)));
        }

        /// <summary>
        /// The panels blank, as on a null snapshot.
        /// </summary>
        protected override void OnSimulatorGone()
        {
            moCylaRix.ReceiveIFlyData(null);
        }

        /// <summary>
        /// Sets one field of the snapshot and hands the snapshot to the panels.
        /// </summary>
        protected override void OnValue(string sName, string sVal)
        {
            FieldInfo oField = typeof(IFlyData).GetField(sName) ?? throw new ArgumentException("unknown iFly field " + sName);
            Type oType = oField.FieldType.IsArray ? oField.FieldType.GetElementType() : oField.FieldType;
            object[] aVals = sVal.Split(',').Select(item => Convert.ChangeType(item.Trim(), oType, CultureInfo.InvariantCulture)).ToArray();
            object oVal = aVals[0];
            if (oField.FieldType.IsArray)
            {
                Array aArray = Array.CreateInstance(oType, aVals.Length);
                Array.Copy(aVals, aArray, aVals.Length);
                oVal = aArray;
            }
            IFlyData oSnapshot;
            lock (moLock)
            {
                object oBoxed = moSnapshot;
                oField.SetValue(oBoxed, oVal);
                moSnapshot = (IFlyData)oBoxed;
                oSnapshot = moSnapshot;
            }
            moCylaRix.ReceiveIFlyData(oSnapshot);
        }

        #endregion
    }
}
