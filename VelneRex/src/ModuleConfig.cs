/*
 * Holds module configuration: each EthModCfg describes one network module and owns lists of
 * IdcModCfg and GaugeCfg children, looked up by type or by type and location. SetIP validates and
 * normalises an IPv4 address, then derives the host port from its last octet. SetHostPort in turn
 * picks GartevoSimulator from that port. The child constructors parse line and model text
 * case-insensitively into enums and throw InvalidDataException when the text matches no name, so a
 * bad configuration fails while it is being built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SimDefinitions;

namespace VelneRex
{
    public class EthModCfg
    {
        public GartevoSim GartevoSimulator { get; set; }
        public string Denomination { get; set; }
        public SimModPF Type { get; set; }
        public ModLine Line { get; set; }
        public string Release { get; set; }
        public string BaseplateVer { get; set; }
        public string ModDescription { get; set; }
        public string WireScheduleXml { get; set; }
        public List<IdcModCfg> IdcModsList { get; set; }
        public List<GaugeCfg> GaugesList { get; set; }

        // BEZALBONE CONFIG
        public string IP { get; set; }
        public int LocalPort { get; set; }

        public byte DisplaysBrightness { get; set; }


        public EthModCfg(string sModDen, SimModPF iType, ModLine iLine, string sRel)
        {
            IdcModsList = new List<IdcModCfg>();
            GaugesList = new List<GaugeCfg>();

            Denomination = sModDen;
            Type = iType;
            Line = iLine;
            Release = sRel;
            DisplaysBrightness = 0x08;
        }

        /// <summary>
        /// List.Find returns the first match in list order, so with duplicates the earlier entry
        /// wins; with no match it returns null.
        /// </summary>
        public IdcModCfg Find(SimModType iType, ModLoc iLoc)
        {
            return IdcModsList.Find(item => item.Type == iType && item.Location == iLoc);
        }

        public GaugeCfg Find(SimModType iType)
        {
            return GaugesList.Find(item => item.Type == iType);
        }

        public void SetIP(string sIP)
        {
            IPAddress ipAddress;
            // A null address becomes empty and fails to parse, and surrounding spaces are trimmed
            // first. IPv6 addresses parse but are rejected by the family check.
            if (!IPAddress.TryParse((sIP ?? string.Empty).Trim(), out ipAddress) ||
                ipAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
            {
                throw new InvalidDataException("Invalid IPv4 address for module '" + (Denomination ?? Type.ToString()) + "': " + (sIP ?? "<null>"));
            }

            byte[] bIP = ipAddress.GetAddressBytes();
            // IP keeps the parsed, canonical form rather than the caller's raw text.
            this.IP = ipAddress.ToString();
            SetHostPort(1000 + bIP[3]);
        }

        /// <summary>
        /// Stores the port and re-derives GartevoSimulator; out-of-range ports throw before either
        /// is changed.
        /// </summary>
        public void SetHostPort(int iHostPort)
        {
            if (iHostPort < 1 || iHostPort > 65535)
                throw new ArgumentOutOfRangeException(nameof(iHostPort), "Host port must be between 1 and 65535.");

            miHostPort = iHostPort;
            // Below 1160 gives FlightSimMaster, 1160–1169 gives FlightSimSlave, 1170–1179 gives
            // PlaneSimulator, and 1180 or above gives None. For example, port 1175 falls into
            // PlaneSimulator.
            if (iHostPort < 1160)
                this.GartevoSimulator = GartevoSim.FlightSimMaster;
            else if (iHostPort < 1170)
                this.GartevoSimulator = GartevoSim.FlightSimSlave;
            else if (iHostPort < 1180)
                this.GartevoSimulator = GartevoSim.PlaneSimulator;
            else
                this.GartevoSimulator = GartevoSim.None;
        }

        /// <summary>
        /// Reads 0 until SetIP or SetHostPort has run.
        /// </summary>
        public int HostPort => miHostPort;
        private int miHostPort;
    }

    public class IdcModCfg
    {
        public string Denomination;
        public SimModType Type;
        public string Release;
        public bool Enabled;
        public ModLoc Location;
        public ModLine Line;
        public ModModel Model;
        public RudderDir RudTrimDir;
        public string Tag;

        // For servo type SisMods
        public string AllServoPos;

        /// <summary>
        /// The ModLine and ModModel enums must contain the default texts "ALPHA" and "NA", or calls
        /// that omit them throw. Enum.TryParse also accepts numeric strings. A null release becomes
        /// empty after trimming, and a null tag becomes empty.
        /// </summary>
        public IdcModCfg(ModLoc iLoc, SimModType iType, string sRelease, bool bEnabled = true, string sLine = "ALPHA", string sModel = "NA", string sTag = "")
        {
            ModLine parsedLine;
            if (!Enum.TryParse(sLine ?? string.Empty, true, out parsedLine))
                throw new InvalidDataException("Invalid module line '" + (sLine ?? "<null>") + "' for " + iType + ".");

            ModModel parsedModel;
            if (!Enum.TryParse(sModel ?? string.Empty, true, out parsedModel))
                throw new InvalidDataException("Invalid module model '" + (sModel ?? "<null>") + "' for " + iType + ".");

            Location = iLoc;
            Type = iType;
            Release = (sRelease ?? string.Empty).Trim();
            Enabled = bEnabled;
            Line = parsedLine;
            Model = parsedModel;
            Tag = sTag ?? string.Empty;
        }

        public void SetDir(string sDir)
        {
            RudderDir parsedDir;
            // Unknown parses successfully but is still rejected, so RudTrimDir is never set to it
            // through this method.
            if (!Enum.TryParse(sDir ?? string.Empty, true, out parsedDir) || parsedDir == RudderDir.Unknown)
                throw new InvalidDataException("Invalid rudder trim direction: " + (sDir ?? "<null>"));

            RudTrimDir = parsedDir;
        }
    }

    public class GaugeCfg
    {
        public string Denomination;
        public SimModType Type;
        public string Release;
        public ModLine Line;
        public ModModel Model;
        /// <summary>
        /// No constructor sets SetFirstPos or Denomination; both keep their defaults until
        /// assigned.
        /// </summary>
        public int SetFirstPos;

        // For servo type SisMods
        public string AllGaugePos;

        /// <summary>
        /// Parses line and model like IdcModCfg, but has no location, enabled flag or tag.
        /// </summary>
        public GaugeCfg(SimModType iType, string sRelease, string sLine = "ALPHA", string sModel = "NA")
        {
            ModLine parsedLine;
            if (!Enum.TryParse(sLine ?? string.Empty, true, out parsedLine))
                throw new InvalidDataException("Invalid gauge line '" + (sLine ?? "<null>") + "' for " + iType + ".");

            ModModel parsedModel;
            if (!Enum.TryParse(sModel ?? string.Empty, true, out parsedModel))
                throw new InvalidDataException("Invalid gauge model '" + (sModel ?? "<null>") + "' for " + iType + ".");

            Type = iType;
            Release = (sRelease ?? string.Empty).Trim();
            Line = parsedLine;
            Model = parsedModel;
        }
    }
}
