using SimDefinitions;
using SimDefinitions.IFly;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using VelneRex.Modules;
using VelneRex.Tests.Core;
using Xunit;

namespace VelneRex.Tests.Pedestal
{
    /// <summary>
    /// The cockpit with a full pedestal (board 3 with every daughter) and a line script run on it:
    /// "P61" / "R61" press / release input 61 of the mother ("P1:33" of DV1), "T57,58" one detent up
    /// (T58,57 down), "X path=v" an X-Plane dataref, "F field=v" / "S field=v" a PMDG / SimConnect
    /// value to every pedestal sub-panel, "W field=v" a PMDG power field, "I field=v" ("I f[0]=v")
    /// an iFly snapshot field, "I-" no snapshot, "A v" the trim pot (pot 0) at v, "=text" a line of
    /// board 3 or a simulator holding text ("=text|1 2": and the words 1 and 2), "!text" none in 0.6 s.
    /// "~" and "@" stand for "sim/cockpit2/radios/actuators/" and "laminar/B738/". PMDG events print
    /// as "PMDG event value", iFly commands as "IFLY command value" (without KEY_COMMAND_).
    /// </summary>
    public sealed class PedestalRig : IDisposable
    {
        private readonly CockpitRig moRig;
        private object moIFly = new IFlyData();

        public PedestalRig(string sSim, params string[] aConfigLines)
        {
            moRig = new CockpitRig(sSim, aConfigLines, "", "", "DV1,DV2,DV3,DV4,DY1,DY2,SRV");
            moRig.CylaRix.PmdgEvt += (s, e) => moRig.Printed.Add("PMDG " + e.miEvt + " " + e.miVal);
            if (sSim == "ifly")
                moRig.CylaRix.ExternalDigitalInput += (oMod, oPin) =>
                {
                    for (IFlyPanelCommand oCmd = oMod.ReadIFlyInput(oPin, out _); oCmd != null; oCmd = oCmd.Next)
                        moRig.Printed.Add("IFLY " + oCmd.Command.ToString().Substring(12) + " " + oCmd.Value2);
                };
            Thread.Sleep(500);
        }

        public CylaRix CylaRix => moRig.CylaRix;

        public SimMod_IDC[] Modules => moRig.CylaRix.FindModPlugAndFly(SimModPF.PEDESTAL).ModulesList.ToArray();

        public void Run(string sScript)
        {
            foreach (string sStep in sScript.Replace("~", "sim/cockpit2/radios/actuators/").Replace("@", "laminar/B738/").Split(';'))
            {
                string sArg = sStep.Substring(1).Trim();
                string[] aKv = sArg.Split('=');
                switch (sStep[0])
                {
                    case 'P': case 'R': Input(sArg, sStep[0] == 'P'); break;
                    case 'T': string[] aAB = sArg.Split(','); Input(aAB[0], true); Input(aAB[1], true); Input(aAB[0], false); Input(aAB[1], false); break;
                    case 'X': moRig.XPlane.Set(aKv[0], float.Parse(aKv[1])); break;
                    case 'F': Array.ForEach(Modules, item => item.ReceivePmdgDataFromFS2020Server(Enum.Parse<PMDG_NG3_SimVar>(aKv[0]), aKv[1])); break;
                    case 'S': Array.ForEach(Modules, item => item.ReceiveSimConnectDataFromFS2020Server(Enum.Parse<SeveralModsSimVar>(aKv[0]), aKv[1])); break;
                    case 'W': moRig.CylaRix.SetPower(Enum.Parse<PMDG_NG3_SimVar>(aKv[0]), aKv[1], null); break;
                    case 'A': moRig.Boards[2].SetPot(0, ushort.Parse(sArg)); moRig.Boards[2].Send(); break;
                    case 'I': moRig.CylaRix.ReceiveIFlyData(sArg == "-" ? null : (IFlyData?)SetIFly(aKv[0], byte.Parse(aKv[1]))); break;
                    case '=': Assert.True(Seen(sArg, 2), "not printed: " + sArg + " (after " + sScript + ")"); break;
                    case '!': Assert.False(Seen(sArg, 0.6), "printed: " + sArg + " (after " + sScript + ")"); break;
                }
                Thread.Sleep(60);
            }
        }

        private void Input(string sIO, bool bPressed)
        {
            string[] a = sIO.Split(':');
            moRig.Press(3, int.Parse(a[^1]), bPressed, a.Length == 1 ? "MB" : "DV" + a[0]);
        }

        private IFlyData SetIFly(string sField, byte iVal)
        {
            FieldInfo oField = typeof(IFlyData).GetField(sField.Split('[')[0]);
            if (sField.Contains('['))
            {
                string[] aIndex = sField.Split('[', ']')[1].Split(',');
                byte[] a = (byte[])oField.GetValue(moIFly) ?? new byte[aIndex.Length > 1 ? int.Parse(aIndex[1]) : 2];
                a[int.Parse(aIndex[0])] = iVal;
                oField.SetValue(moIFly, a);
            }
            else oField.SetValue(moIFly, oField.FieldType == typeof(double) ? (object)(double)iVal : iVal);
            return (IFlyData)moIFly;
        }

        private bool Seen(string sText, double dSeconds)
        {
            string[] a = sText.Split('|');
            for (DateTime t = DateTime.Now.AddSeconds(dSeconds); DateTime.Now < t;)
                if (moRig.Printed.TryTake(out string sLine, 100) && (!sLine.StartsWith("B") || sLine.StartsWith("B3")) && sLine.Contains(a[0])
                    && (a.Length == 1 || a[1].Split(' ').All(item => sLine.Split(' ').Contains(item)))) return true;
            return false;
        }

        public void Dispose() => moRig.Dispose();
    }
}
