/*
 * Loads the simulator-module setup from a key=value config file into one static list of EthModCfg
 * entries, each holding its IdcModCfg components and GaugeCfg gauges, and offers lookups on that
 * list plus in-place rewriting of single config fields. ReadConfigData reads the file's lines and
 * hands them to ReadSimMods_Data, which empties the list, reads the network ports and CDU address,
 * then builds the modules for the requesting application. For the link and connector applications
 * it goes on to add components, apply enable flags, add gauges, and read positions, baseplates and
 * wiring schedules, in a fixed order where each step looks up objects an earlier step created. All
 * state is static, so a constructor call or a new load changes what every caller sees; ConfigSync
 * guards the list and the path fields. Bad or missing values throw, mostly InvalidDataException,
 * instead of returning false, and a load that throws leaves the list holding the modules added
 * before the failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SimDefinitions;
using SimCards;

namespace VelneRex
{
    /// <summary>
    /// Class used to manage the whole configuration of the connection of Simulators Connectors
    /// </summary>
    public class ModulesCfg
    {
        #region properties

        /// <summary>
        /// Set from SERVER_CDU_IP in ReadSimMods_Data before the IPv4 check runs, so after a failed
        /// check it still holds the rejected text; null until a load reaches that field.
        /// </summary>
        public static string CduIP { get; set; } = null;
        /// <summary>
        /// Set from CDU_PORT, which a load accepts only within 1..65535; stays 0 until a load gets
        /// that far.
        /// </summary>
        public static int CduPort { get; set; } = 0;

        #endregion

        #region constructor
        /// <summary>
        /// Instance constructor that resets class-wide static state: every new ModulesCfg empties
        /// the module list filled by any earlier load and replaces msPath. A blank sPath leaves
        /// msPath empty, so GetConfigFilePath and SetWiringSchedule fall back to the current
        /// directory; a relative sPath is resolved against the current directory, and a rooted one
        /// is kept because Path.Combine returns its second argument when that is rooted.
        /// msConfigFilePath is left alone, so a file chosen earlier with SetConfigFilePath still
        /// takes precedence.
        /// </summary>
        public ModulesCfg (string sPath = "")
        {
            lock (ConfigSync)
            {
                SimModsCfgList.Clear();
                miElemNr = 0;
                msPath = string.IsNullOrWhiteSpace(sPath)
                    ? string.Empty
                    : Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, sPath));
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Used to find a module with type [iType] in the processed module configuration stored into SimModsCfgList
        /// </summary>
        /// <param name="iType"> Module type to search for</param>
        /// <returns>When found, The instance of EthModCfg object is returned. Values of its public properties can be changed. If not found, null is returned</returns>
        public static EthModCfg Find(SimModPF iType)
        {
            lock (ConfigSync)
            {
                // The lock covers only the search; the EthModCfg returned is the live entry in the
                // shared list, so changes made to it are seen by every later lookup. When several
                // entries share a type, the first one added wins: for
                // GartevoApp.SismoAlbatrossAPP, SIMMOD737NG_MCP, SIMMOD737NG_MCP2 and
                // SIMMOD737MAX_MCP are all SimModPF.MCP, and this returns the SIMMOD737NG_MCP
                // entry.
                return SimModsCfgList.Find(item => item != null && item.Type == iType);
            }
        }

        /// <summary>
        /// Used to find a Module with host port [iHostPort] in the processed module configuration stored into SimModsCfgList
        /// </summary>
        /// <param name="iHostPort"> Host port to search for</param>
        /// <returns>The instance of EthModCfg object is returned. Values of its public properties can be changed</returns>
        public static EthModCfg FindByHostPort(int iHostPort)
        {
            lock (ConfigSync)
            {
                // AddModuleConfiguration refuses a second entry with an already used HostPort, so
                // a list built through this class has at most one match. Returns null when no
                // entry has the port.
                return SimModsCfgList.Find(item => item != null && item.HostPort == iHostPort);
            }
        }

        public static EthModCfg Find(string sModDen)
        {
            // A null, empty or whitespace name returns null without taking the lock or scanning
            // the list.
            if (string.IsNullOrWhiteSpace(sModDen))
            {
                return null;
            }

            lock (ConfigSync)
            {
                // Denomination is compared ignoring case, so "mcp" and "MCP" find the same entry;
                // if entries of different simulators share a name, the one added first is
                // returned.
                return SimModsCfgList.Find(item => item != null && string.Equals(item.Denomination, sModDen, StringComparison.OrdinalIgnoreCase));
            }
        }

        public static EthModCfg Find(string sModDen, GartevoSim iSim)
        {
            // Same blank-name rule as the single-argument overload; returns null without
            // searching.
            if (string.IsNullOrWhiteSpace(sModDen))
            {
                return null;
            }

            lock (ConfigSync)
            {
                // Name plus GartevoSimulator is the pair AddModuleConfiguration treats as unique,
                // so at most one entry can match here.
                return SimModsCfgList.Find(item => item != null
                    && item.GartevoSimulator == iSim
                    && string.Equals(item.Denomination, sModDen, StringComparison.OrdinalIgnoreCase));
            }
        }

        public static string FindSimMod(int iHostPort)
        {
            // Gives an empty string, not null, both when no module owns the port and when the
            // module's Denomination is null, so callers can compare or print the result directly.
            return FindByHostPort(iHostPort)?.Denomination ?? string.Empty;
        }

        public static string FindSimRelease(int iHostPort)
        {
            // Same host-port lookup as FindSimMod but returns Release, with the same empty-string
            // result for no module or a null Release.
            return FindByHostPort(iHostPort)?.Release ?? string.Empty;
        }

        /// <summary>
        /// Gets the active OrbitXP configuration file path.
        /// </summary>
        public static string ConfigFilePath
        {
            get
            {
                lock (ConfigSync)
                {
                    // Resolved afresh on every read, under the lock, so it reflects the latest
                    // SetConfigFilePath or constructor call; see GetConfigFilePath for which
                    // source wins.
                    return GetConfigFilePath();
                }
            }
        }

        /// <summary>
        /// Makes configFilePath the file used by every later read and write, and its folder the
        /// base for relative wiring-schedule paths. A relative argument is resolved against the
        /// current directory at the time of this call. The file does not have to exist yet;
        /// existence is checked only when the file is read or written.
        /// </summary>
        public static void SetConfigFilePath(string configFilePath)
        {
            if (string.IsNullOrWhiteSpace(configFilePath))
            {
                throw new ArgumentException("A configuration file path is required.", nameof(configFilePath));
            }

            // GetFullPath throws for a malformed path. A bare root such as "/" has no parent
            // folder, so GetDirectoryName returns null and the next check rejects it.
            string fullPath = Path.GetFullPath(configFilePath);
            string directory = Path.GetDirectoryName(fullPath);
            if (string.IsNullOrWhiteSpace(directory))
            {
                throw new ArgumentException("The configuration file path must include a directory.", nameof(configFilePath));
            }

            lock (ConfigSync)
            {
                // Both fields change together inside one lock, so no reader can pair the file of
                // one call with the folder of another.
                msConfigFilePath = fullPath;
                msPath = directory;
            }
        }

        public static void WriteConfigField(string fieldName, string value)
        {
            // Wraps the value in double quotes and turns each embedded quote into backslash-quote;
            // null is written as an empty quoted string. Example: a value of ab"c is written as
            // "ab\"c".
            WriteConfigFieldCore(fieldName, "\"" + (value ?? string.Empty).Replace("\"", "\\\"") + "\"");
        }

        public static void WriteConfigField(string fieldName, bool value)
        {
            // Writes the words True or False with a capital first letter.
            WriteConfigFieldCore(fieldName, value ? "True" : "False");
        }

        public static void WriteConfigField(string fieldName, int value)
        {
            // Invariant culture keeps locale-specific signs or grouping out of the file; 5000 is
            // written as 5000 on any machine.
            WriteConfigFieldCore(fieldName, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Rewrites the value of the first line whose key, the text before the first '=' with
        /// spaces trimmed, equals fieldName. The key text and the '=' are kept as written and
        /// everything after '=' becomes one space plus formattedValue, so "CDU_PORT=5000" written
        /// with 6000 becomes "CDU_PORT= 6000", and any text that followed the old value on that
        /// line is dropped. Lines without '=' are skipped. A missing file or key throws before
        /// anything is written, leaving the file as it was.
        /// </summary>
        private static void WriteConfigFieldCore(string fieldName, string formattedValue)
        {
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentException("A configuration field name is required.", nameof(fieldName));
            }

            // The whole read-modify-write runs inside ConfigSync, so two writers in this process
            // cannot interleave and lose one of the changes.
            lock (ConfigSync)
            {
                string configFile = GetConfigFilePath();
                if (!File.Exists(configFile))
                {
                    throw new FileNotFoundException("OrbitXP configuration file was not found.", configFile);
                }

                string[] lines = File.ReadAllLines(configFile);
                bool updated = false;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i] ?? string.Empty;
                    int separator = line.IndexOf('=');
                    if (separator < 0)
                    {
                        continue;
                    }

                    string candidate = line.Substring(0, separator).Trim();
                    // Ordinal comparison is case-sensitive: "cdu_port" does not match "CDU_PORT".
                    // The break means only the first line with a matching key changes if the key
                    // appears more than once.
                    if (string.Equals(candidate, fieldName, StringComparison.Ordinal))
                    {
                        lines[i] = line.Substring(0, separator + 1) + " " + formattedValue;
                        updated = true;
                        break;
                    }
                }

                if (!updated)
                {
                    throw new InvalidDataException("Configuration field '" + fieldName + "' was not found in " + configFile + ".");
                }

                // Written back as UTF-8 without a byte-order mark. ReadAllLines drops the original
                // line endings, so every line is ended with the platform's default newline.
                File.WriteAllLines(configFile, lines, new UTF8Encoding(false));
            }
        }

        /// <summary>
        /// Returns every line of the active config file, unparsed, as a new list. A missing file
        /// throws FileNotFoundException carrying the resolved path.
        /// </summary>
        public static List<string> ReadConfigLines(GartevoApp iApp)
        {
            string configFile = GetConfigFilePath();
            if (!File.Exists(configFile))
            {
                throw new FileNotFoundException("OrbitXP configuration file was not found.", configFile);
            }

            return File.ReadAllLines(configFile).ToList();
        }

        /// <summary>
        /// Order of precedence: an explicit file from SetConfigFilePath, else config.ini inside
        /// msPath, else config.ini in the current directory. Example: after new ModulesCfg("cfg")
        /// with no explicit file, the result is config.ini inside the cfg folder under the current
        /// directory. The current-directory fallback is evaluated on each call, so it follows later
        /// changes to Environment.CurrentDirectory.
        /// </summary>
        private static string GetConfigFilePath()
        {
            if (!string.IsNullOrWhiteSpace(msConfigFilePath))
            {
                return msConfigFilePath;
            }

            if (!string.IsNullOrWhiteSpace(msPath))
            {
                return Path.Combine(msPath, "config.ini");
            }

            return Path.Combine(Environment.CurrentDirectory, "config.ini");
        }

        private static string ReadRequiredField(List<string> lines, string fieldName)
        {
            string value;
            // A field gff.TryReadField does not report as found and a field whose value is only
            // whitespace are treated alike: both throw.
            if (!gff.TryReadField(lines, fieldName, out value) || string.IsNullOrWhiteSpace(value))
            {
                throw new InvalidDataException("Missing or empty configuration field '" + fieldName + "'.");
            }

            // Trimmed on return, so a value of "  V3 " is stored as "V3".
            return value.Trim();
        }

        private static int ReadRequiredInt(List<string> lines, string fieldName, int minimum, int maximum)
        {
            int value;
            // A field gff.TryReadInt32 does not read as an integer, whether absent or malformed,
            // throws before the range is tested.
            if (!gff.TryReadInt32(lines, fieldName, out value))
            {
                throw new InvalidDataException("Configuration field '" + fieldName + "' must be an integer.");
            }

            // Bounds are inclusive: with 1000..65535, both 1000 and 65535 pass, while 999 and
            // 65536 throw.
            if (value < minimum || value > maximum)
            {
                throw new InvalidDataException("Configuration field '" + fieldName + "' must be between " + minimum + " and " + maximum + ".");
            }

            return value;
        }

        private static byte ReadBrightness(List<string> lines, string fieldName, byte defaultValue)
        {
            // A blank fieldName means the module has no brightness setting, and defaultValue is
            // returned without reading; the SIMMOD737_MIP calls pass string.Empty and so always
            // get 8.
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                return defaultValue;
            }

            byte value;
            // When a name is given, the field must be present and parse as a byte, so a missing
            // field throws instead of falling back to defaultValue.
            if (!gff.TryReadByte(lines, fieldName, out value))
            {
                throw new InvalidDataException("Configuration field '" + fieldName + "' must be a number between 0 and 15.");
            }

            // Values that fit a byte can still exceed 15. Example: "12" returns 12, "16" throws
            // here, and "300" already failed the byte parse above.
            if (value > 15)
            {
                throw new InvalidDataException("Configuration field '" + fieldName + "' must be between 0 and 15.");
            }

            return value;
        }

        private static string[] ReadRequiredArray(List<string> lines, string fieldName, int minimumElements, char separator = ';')
        {
            // Splits the field with gff.ReadArrays on the given separator, ';' by default.
            string[] values = gff.ReadArrays(lines, fieldName, separator);
            // Only the first minimumElements entries are checked for content; later entries may be
            // blank and are returned as they are. Example with a minimum of 2: "a;b;;" passes and
            // returns every element, while "a;;c" throws because element 1 is blank.
            if (values.Length < minimumElements || values.Take(minimumElements).Any(string.IsNullOrWhiteSpace))
            {
                throw new InvalidDataException("Configuration field '" + fieldName + "' must contain at least " + minimumElements + " non-empty values separated by '" + separator + "'.");
            }

            return values;
        }

        private static TEnum ParseEnum<TEnum>(string value, string fieldName) where TEnum : struct
        {
            TEnum parsed;
            // Enum.TryParse ignores case here, so "modline_737cl" parses. It also accepts digit
            // strings, and IsDefined then rejects any number that matches no member, so the value
            // must name a member or equal one. A null value is parsed as an empty string and
            // fails.
            if (!Enum.TryParse(value ?? string.Empty, true, out parsed) || !Enum.IsDefined(typeof(TEnum), parsed))
            {
                throw new InvalidDataException("Invalid value '" + (value ?? "<null>") + "' for configuration field '" + fieldName + "'.");
            }

            return parsed;
        }

        /// <summary>
        /// Enforces two uniqueness rules over the whole list: no two entries with the same
        /// Denomination, ignoring case, within the same GartevoSimulator, and no two entries with
        /// the same HostPort whatever their simulator. A clash throws and nothing is added, while
        /// modules added earlier in the same load stay in the list.
        /// </summary>
        private static void AddModuleConfiguration(EthModCfg module)
        {
            if (module == null)
            {
                throw new ArgumentNullException(nameof(module));
            }

            lock (ConfigSync)
            {
                // Both checks and the Add below run under one lock, so no other add can slip in
                // between the check and the insert.
                bool duplicatedName = SimModsCfgList.Any(item => item != null
                    && item.GartevoSimulator == module.GartevoSimulator
                    && string.Equals(item.Denomination, module.Denomination, StringComparison.OrdinalIgnoreCase));
                bool duplicatedPort = SimModsCfgList.Any(item => item != null && item.HostPort == module.HostPort);
                if (duplicatedName || duplicatedPort)
                {
                    // The message falls back to the Type name when Denomination is null.
                    throw new InvalidDataException("Duplicated simulator module configuration for '" + (module.Denomination ?? module.Type.ToString()) + "' (host port " + module.HostPort + ").");
                }

                SimModsCfgList.Add(module);
            }
        }

        #endregion
        #region private methods

        #region read config file

        /// <summary>
        /// Used to process application configuration file
        /// </summary>
        /// <param name="iApp"> Application requesting configuration data</param>
        /// <returns>True if OK, otherwise False</returns>
        public static bool ReadConfigData(GartevoApp iApp)
        {
            // A missing file or bad content throws rather than producing false; the bool comes
            // from ReadSimMods_Data, which returns true whenever it does not throw.
            List<string> lines = ReadConfigLines(iApp);
            return ReadSimMods_Data(lines, iApp);
        }

        /// <summary>
        /// Used to process the SimCards list
        /// </summary>
        /// <param name="iApp"> Application requesting configuration data</param>
        /// <returns>True if OK, otherwise False</returns>

        
        public static bool ReadSimMods_Data(List<string> lLines, GartevoApp iApp)
        {
            // Order matters throughout: LocalPort must be set before any module is built, because
            // AddAlbatrossMod and AddSismoLinkMod copy it into each module; components must exist
            // before ReadEnabledMods looks them up; gauges and RUDDER_TRIM must exist before their
            // positions are read, or those steps throw. Any exception leaves the list holding
            // whatever was added before it.
            if (lLines == null)
            {
                throw new ArgumentNullException(nameof(lLines));
            }

            // SismoAppNA is refused outright. An application value the switch below does not
            // handle still gets the network settings but no modules, and the method still returns
            // true.
            if (iApp == GartevoApp.SismoAppNA)
            {
                throw new ArgumentOutOfRangeException(nameof(iApp), "A valid Vantoria application must be specified.");
            }

            lock (ConfigSync)
            {
                // Only the clear is locked; entries are then added one at a time, so lookups made
                // during a load see the entries added so far.
                SimModsCfgList.Clear();
            }

            // Read from a separate data.cfg through gff.ReadFromUserFolder, not from lLines; a
            // null result becomes an empty string, and surrounding whitespace is removed.
            SimCardsIPBody = (gff.ReadFromUserFolder("SismoLink", "data.cfg", "SC_IP_BODY") ?? string.Empty).Trim();

            // Both scan bounds must lie in 1000..65535, and the first may not exceed the last:
            // first 2000 with last 2000 gives a one-port range, while first 3000 with last 2000
            // throws.
            int iFirstPort = ReadRequiredInt(lLines, "SC_SC_SCAN_FIRST_HOSTPORT", 1000, 65535);
            ScanFirstPort = iFirstPort;

            int iLastPort = ReadRequiredInt(lLines, "SC_SCAN_LAST_HOSTPORT", 1000, 65535);
            ScanLastPort = iLastPort;
            // Both static fields are assigned before this check, so when it throws they keep the
            // rejected values.
            if (ScanFirstPort > ScanLastPort)
            {
                throw new InvalidDataException("SC_SC_SCAN_FIRST_HOSTPORT cannot be greater than SC_SCAN_LAST_HOSTPORT.");
            }

            // LocalPort accepts 1..65535 and is also handed to SimCardsMger.ClientPort.
            int iLocalPort = ReadRequiredInt(lLines, "SC_LOCAL_PORT", 1, 65535);
            LocalPort = iLocalPort;
            SimCardsMger.ClientPort = iLocalPort;

            // Only the range is checked; CDU_PORT may equal any other port read here.
            int iCduPort = ReadRequiredInt(lLines, "CDU_PORT", 1, 65535);
            CduPort = iCduPort;

            string sCduIP = ReadRequiredField(lLines, "SERVER_CDU_IP");
            CduIP = sCduIP;

            IPAddress address;
            // IPAddress.TryParse also accepts IPv6 text, so the AddressFamily test is what limits
            // this field to IPv4.
            if (!IPAddress.TryParse(sCduIP, out address) || address.AddressFamily != AddressFamily.InterNetwork)
            {
                throw new InvalidDataException("SERVER_CDU_IP must contain a valid IPv4 address.");
            }

            // Each branch reads a fixed set of field names, and every one of them is required: a
            // missing field throws from ReadRequiredArray.
            switch (iApp)
            {
                // Fill data list for Albatross App
                case GartevoApp.SismoAlbatrossAPP:

                    // 737NG
                    AddAlbatrossMod(lLines, "SIMMOD737NG_MCP", SimModPF.MCP);
                    // GartevoApp.SismoAlbatrossAPP builds fifteen modules, each with its own host
                    // port. Types repeat across the NG, NG second-set and MAX fields, so
                    // Find(SimModPF) returns the first module of each type added in this branch,
                    // while Find by name or FindByHostPort reaches the others. Each field needs a
                    // host port no other module uses and a name unique within its simulator, or
                    // AddModuleConfiguration throws.
                    AddAlbatrossMod(lLines, "SIMMOD737NG_MIP", SimModPF.MIP);
                    AddAlbatrossMod(lLines, "SIMMOD737NG_PED", SimModPF.PED);
                    AddAlbatrossMod(lLines, "SIMMOD737NG_FOH", SimModPF.FOV);
                    AddAlbatrossMod(lLines, "SIMMOD737NG_AOH", SimModPF.AOV);
                    AddAlbatrossMod(lLines, "SIMMOD737NG_MCP2", SimModPF.MCP);
                    AddAlbatrossMod(lLines, "SIMMOD737NG_MIP2", SimModPF.MIP);
                    AddAlbatrossMod(lLines, "SIMMOD737NG_PED2", SimModPF.PED);
                    AddAlbatrossMod(lLines, "SIMMOD737NG_FOH2", SimModPF.FOV);
                    AddAlbatrossMod(lLines, "SIMMOD737NG_AOH2", SimModPF.AOV);

                    // 737MAX
                    AddAlbatrossMod(lLines, "SIMMOD737MAX_MCP", SimModPF.MCP);
                    AddAlbatrossMod(lLines, "SIMMOD737MAX_MIP", SimModPF.MIP);
                    AddAlbatrossMod(lLines, "SIMMOD737MAX_PED", SimModPF.PED);
                    AddAlbatrossMod(lLines, "SIMMOD737MAX_FOH", SimModPF.FOV);
                    AddAlbatrossMod(lLines, "SIMMOD737MAX_AOH", SimModPF.AOV);

                    break;
                case GartevoApp.SismoLinkAPP:

                    // Fill data for Link App

                    AddSismoLinkMod(lLines, "SIMMOD737_MCP", SimModPF.MCP, "MCP_BRIGHTNESS");
                    // The MIP has no brightness field, so string.Empty makes ReadBrightness use 8;
                    // the other four modules read their named field, which must then exist.
                    AddSismoLinkMod(lLines, "SIMMOD737_MIP", SimModPF.MIP, string.Empty);
                    AddSismoLinkMod(lLines, "SIMMOD737_PED", SimModPF.PED, "PED_BRIGHTNESS");
                    AddSismoLinkMod(lLines, "SIMMOD737_FOH", SimModPF.FOV, "FWD_OVER_BRIGHTNESS");
                    AddSismoLinkMod(lLines, "SIMMOD737_AOH", SimModPF.AOV, "AFT_OVER_BRIGHTNESS");
                    // The Link app marks both EFIS units as present outright, while the Connector
                    // app reads CAP_EFIS and FO_EFIS. Either way, ReadEnabledMods then also needs
                    // MCP_MODULES to enable them.
                    ReadMcpIdcMods_Data(lLines);
                    // Each Create*IdcMods_Data call looks up its module by type and adds
                    // components according to that module's ModLine, so all five modules must
                    // already be in the list.
                    CreatePedIdcMods_Data(lLines);
                    CreateMipIdcMods_Data(lLines);
                    CreateFwdOverIdcMods_Data(lLines);
                    CreateAftOverIdcMods_Data(lLines);
                    // Runs after every component exists, because SetEnabled quietly returns when a
                    // component is not found; moved earlier, it would leave every component at its
                    // created enabled state.
                    ReadEnabledMods(lLines);
                    // Gauges are created whatever the module lines are, so the gauge position
                    // fields read by ReadGauges_Data are required on every line.
                    CreateMipGauges();
                    CreateFwdOverGauges();
                    CreateAftOverGauges();
                    // Positions are read only after the gauges and the rudder trim component
                    // exist; SetGaugePositions and ReadServos_Data throw when their target is
                    // missing.
                    ReadGauges_Data(lLines);
                    ReadServos_Data(lLines);
                    // Every one of the five modules needs both a BASEPLATE_* and a
                    // WIRINGSCHEDULE_* field.
                    ReadBaseplates_Data(lLines);
                    ReadWiringSch_Data(lLines);

                    break;
                // The SismoConnectorApp branch runs the same steps in the same order as the
                // SismoLinkAPP branch, differing only in the MCP EFIS step.
                case GartevoApp.SismoConnectorApp:

                    // Fill data for Connector App

                    AddSismoLinkMod(lLines, "SIMMOD737_MCP", SimModPF.MCP, "MCP_BRIGHTNESS");
                    AddSismoLinkMod(lLines, "SIMMOD737_MIP", SimModPF.MIP, string.Empty);
                    AddSismoLinkMod(lLines, "SIMMOD737_PED", SimModPF.PED, "PED_BRIGHTNESS");
                    AddSismoLinkMod(lLines, "SIMMOD737_FOH", SimModPF.FOV, "FWD_OVER_BRIGHTNESS");
                    AddSismoLinkMod(lLines, "SIMMOD737_AOH", SimModPF.AOV, "AFT_OVER_BRIGHTNESS");
                    ReadMcpIdcModsSC_Data(lLines);
                    CreatePedIdcMods_Data(lLines);
                    CreateMipIdcMods_Data(lLines);
                    CreateFwdOverIdcMods_Data(lLines);
                    CreateAftOverIdcMods_Data(lLines);
                    ReadEnabledMods(lLines);
                    CreateMipGauges();
                    CreateFwdOverGauges();
                    CreateAftOverGauges();
                    ReadGauges_Data(lLines);
                    ReadServos_Data(lLines);
                    ReadBaseplates_Data(lLines);
                    ReadWiringSch_Data(lLines);

                    break;
            }

            // Reached only when nothing above threw; no path in this method returns false.
            return true;
        }

        /// <summary>
        /// Maps each position of five ';' lists to one component, found by module type plus
        /// component type and location. Each list needs a non-blank first entry, but a shorter list
        /// is allowed, and every position past its end switches its component off. Example:
        /// MIP_MODULES "1;0;1" keeps the transponder and altimeter on, turns airspeed off, and
        /// turns off fuel through ISP because positions 3 to 10 are absent.
        /// </summary>
        private static void ReadEnabledMods(List<string> lLines)
        {
            string[] mcpValues = ReadRequiredArray(lLines, "MCP_MODULES", 1);
            // The EFIS units sit at positions 1 and 2 of MCP_MODULES; with SismoConnectorApp a
            // unit created disabled from CAP_EFIS or FO_EFIS stays off even when its position
            // holds 1.
            SetEnabled(mcpValues, 1, SimModPF.MCP, SimModType.EFIS_Left, ModLoc.Left, "MCP_MODULES");
            SetEnabled(mcpValues, 2, SimModPF.MCP, SimModType.EFIS_Right, ModLoc.Right, "MCP_MODULES");

            string[] mipValues = ReadRequiredArray(lLines, "MIP_MODULES", 1);
            // Components the module's ModLine did not create, such as every MIP component on
            // ModLine_BC_101_114 apart from Brightness, are skipped before their positions are
            // parsed, so only the positions of existing components must hold a valid word.
            // FlapsDisplayModule, OpsModule, FuelQtyModule, FLAPLEFT, FLAPRIGHT and Brightness
            // have no position and keep their created state.
            SetEnabled(mipValues, 0, SimModPF.MIP, SimModType.TransponderModule, ModLoc.Left, "MIP_MODULES"); // TRANSPONDER
            SetEnabled(mipValues, 1, SimModPF.MIP, SimModType.AirspeedModule, ModLoc.Left, "MIP_MODULES");
            SetEnabled(mipValues, 2, SimModPF.MIP, SimModType.AltimeterModule, ModLoc.Left, "MIP_MODULES");
            SetEnabled(mipValues, 3, SimModPF.MIP, SimModType.FuelModule, ModLoc.Center, "MIP_MODULES");
            SetEnabled(mipValues, 4, SimModPF.MIP, SimModType.FuelQtyFModule, ModLoc.Center, "MIP_MODULES");
            SetEnabled(mipValues, 5, SimModPF.MIP, SimModType.GwModule, ModLoc.Center, "MIP_MODULES"); // GROSS WEIGHT
            SetEnabled(mipValues, 6, SimModPF.MIP, SimModType.TransponderModifierModule, ModLoc.Right, "MIP_MODULES");
            SetEnabled(mipValues, 7, SimModPF.MIP, SimModType.HdgDisplayModule, ModLoc.Right, "MIP_MODULES");
            SetEnabled(mipValues, 8, SimModPF.MIP, SimModType.VertSpeedModule, ModLoc.Right, "MIP_MODULES");
            SetEnabled(mipValues, 9, SimModPF.MIP, SimModType.HBPressModule, ModLoc.Center, "MIP_MODULES");
            SetEnabled(mipValues, 10, SimModPF.MIP, SimModType.ISPmodule, ModLoc.Center, "MIP_MODULES"); // ISP

            // Eighteen positions, 0 to 17, one for each forward overhead component created for
            // ModLine_737CL, ModLine_CDU_MCDU and ModLine_BC_101_114; FWD_OVER_BRIGHTNESS has no
            // position and keeps its created state.
            string[] forwardOverheadValues = ReadRequiredArray(lLines, "FWD_OVER_MODULES", 1);
            SetEnabled(forwardOverheadValues, 0, SimModPF.FOV, SimModType.FWD_CAPTAIN_DOORL_L1, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 1, SimModPF.FOV, SimModType.FWD_CAPTAIN_DOORS_L2, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 2, SimModPF.FOV, SimModType.FWD_CAPTAIN_LIGHTS_L3, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 3, SimModPF.FOV, SimModType.FWD_CAPTAIN_MISC_L4, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 4, SimModPF.FOV, SimModType.FWD_CAPTAIN_DOORR_R1, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 5, SimModPF.FOV, SimModType.FWD_CAPTAIN_DOORS_R2, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 6, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LTS_L1, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 7, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LTS_L2, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 8, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LTS_L3, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 9, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LTS_L4, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 10, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LOWER_L5, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 11, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LOWER_L6, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 12, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LOWER_R6, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 13, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LOWER_R5, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 14, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LTS_R1, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 15, SimModPF.FOV, SimModType.FWD_OVERHEAD_CDU_LTS_R2, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 16, SimModPF.FOV, SimModType.FWD_OVER_AC, ModLoc.Unknown, "FWD_OVER_MODULES");
            SetEnabled(forwardOverheadValues, 17, SimModPF.FOV, SimModType.FWD_OVER_FUEL, ModLoc.Unknown, "FWD_OVER_MODULES");

            // Positions follow the order of these calls, not the digit in the type name: position
            // 4 sets AFT_OVERHEAD_5 and position 9 sets AFT_OVERHEAD_4.
            string[] aftOverheadValues = ReadRequiredArray(lLines, "AFT_OVER_MODULES", 1);
            SetEnabled(aftOverheadValues, 0, SimModPF.AOV, SimModType.AFT_OVERHEAD_0, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 1, SimModPF.AOV, SimModType.AFT_OVERHEAD_1, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 2, SimModPF.AOV, SimModType.AFT_OVERHEAD_2, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 3, SimModPF.AOV, SimModType.AFT_OVERHEAD_3, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 4, SimModPF.AOV, SimModType.AFT_OVERHEAD_5, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 5, SimModPF.AOV, SimModType.AFT_OVERHEAD_6, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 6, SimModPF.AOV, SimModType.AFT_OVERHEAD_7, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 7, SimModPF.AOV, SimModType.AFT_OVERHEAD_8, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 8, SimModPF.AOV, SimModType.AFT_OVERHEAD_9, ModLoc.Center, "AFT_OVER_MODULES");
            SetEnabled(aftOverheadValues, 9, SimModPF.AOV, SimModType.AFT_OVERHEAD_4, ModLoc.Center, "AFT_OVER_MODULES");

            // Positions 1 and 11 accept either radio component that CreatePedIdcMods_Data may have
            // created for the captain or the first officer; OXY_1 has no position and keeps its
            // created state.
            string[] pedestalValues = ReadRequiredArray(lLines, "PEDESTAL_MODULES", 1);
            SetEnabled(pedestalValues, 0, SimModPF.PED, SimModType.HydPressModule, ModLoc.Center, "PEDESTAL_MODULES");
            SetEnabledAlternative(pedestalValues, 1, SimModPF.PED, SimModType.RadioTunningModule, SimModType.VHF_LEFT, ModLoc.Captain, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 2, SimModPF.PED, SimModType.NAV1_Left, ModLoc.Left, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 3, SimModPF.PED, SimModType.PEDESTAL_LIGHT_LEFT, ModLoc.Left, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 4, SimModPF.PED, SimModType.XPDRLeft, ModLoc.Left, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 5, SimModPF.PED, SimModType.AUTOPILOT_PMDG_MODULE, ModLoc.Center, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 6, SimModPF.PED, SimModType.AVIONICS_MODULE, ModLoc.Center, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 7, SimModPF.PED, SimModType.ANTI_ICE_LIGHT, ModLoc.Center, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 9, SimModPF.PED, SimModType.RAD_RM, ModLoc.Center, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 10, SimModPF.PED, SimModType.RUDDER_TRIM, ModLoc.Center, "PEDESTAL_MODULES");
            SetEnabledAlternative(pedestalValues, 11, SimModPF.PED, SimModType.RAD_RT, SimModType.VHF_RIGHT, ModLoc.FirstOfficer, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 12, SimModPF.PED, SimModType.NAV2_Right, ModLoc.Right, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 13, SimModPF.PED, SimModType.PEDESTAL_LIGHT_RIGHT, ModLoc.Right, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 14, SimModPF.PED, SimModType.XPDRRight, ModLoc.Right, "PEDESTAL_MODULES");
            SetEnabled(pedestalValues, 15, SimModPF.PED, SimModType.PEDESTAL_LEFT, ModLoc.Center, "PEDESTAL_MODULES");
        }

        /// <summary>
        /// Looks up the first module of moduleType, then the component by type and location, and
        /// returns before reading values when either is missing. Because of the &amp;= below, it
        /// can only clear Enabled, never set it.
        /// </summary>
        private static void SetEnabled(string[] values, int index, SimModPF moduleType, SimModType idcType, ModLoc location, string fieldName)
        {
            EthModCfg module = Find(moduleType);
            IdcModCfg component = module == null ? null : module.Find(idcType, location);
            if (component == null)
            {
                return;
            }

            // The value at a position is only parsed when that position exists in the list. An
            // invalid word there throws, even for a component that would otherwise be skipped. A
            // component created disabled (an EFIS unit the Connector app marks absent) stays so.
            component.Enabled &= index < values.Length && ParseEnabledValue(values[index], fieldName, index);
        }

        /// <summary>
        /// Tries preferredType first and falls back to alternativeType at the same location, so one
        /// position serves whichever radio component exists. Unlike SetEnabled it assigns Enabled
        /// outright, so "1" turns the component on whatever its created state, and a missing
        /// position turns it off. Example: with CAP_COMM_TYPE set to VHF only VHF_LEFT exists at
        /// ModLoc.Captain, and position 1 of PEDESTAL_MODULES sets it.
        /// </summary>
        private static void SetEnabledAlternative(string[] values, int index, SimModPF moduleType, SimModType preferredType, SimModType alternativeType, ModLoc location, string fieldName)
        {
            EthModCfg module = Find(moduleType);
            IdcModCfg component = module == null ? null : module.Find(preferredType, location);
            if (component == null)
            {
                component = module == null ? null : module.Find(alternativeType, location);
            }

            if (component == null)
            {
                return;
            }

            component.Enabled = index < values.Length && ParseEnabledValue(values[index], fieldName, index);
        }

        private static bool ParseEnabledValue(string value, string fieldName, int index)
        {
            // Surrounding whitespace is ignored, so " yes " counts as true.
            string normalized = (value ?? string.Empty).Trim();
            // The words TRUE, YES and ON match in any case, while digits must be exactly "1" or
            // "0"; "01" and "2" fall through to the throw, whose message names the field and
            // position.
            if (normalized == "1" || string.Equals(normalized, "TRUE", StringComparison.OrdinalIgnoreCase) || string.Equals(normalized, "YES", StringComparison.OrdinalIgnoreCase) || string.Equals(normalized, "ON", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (normalized == "0" || string.Equals(normalized, "FALSE", StringComparison.OrdinalIgnoreCase) || string.Equals(normalized, "NO", StringComparison.OrdinalIgnoreCase) || string.Equals(normalized, "OFF", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            throw new InvalidDataException("Invalid enable value '" + normalized + "' at position " + index + " of '" + fieldName + "'.");
        }

        /// <summary>
        /// Reads a field of at least four entries: entry 0, the ModLine parsed from entry 1 and
        /// entry 3 go to the EthModCfg constructor, and entry 2 must be an integer host port.
        /// Example: "NAME;ModLine_737CL;5001;REL" gives a module on ModLine_737CL at host port
        /// 5001.
        /// </summary>
        private static EthModCfg AddAlbatrossMod(List<string> lLines, string sID, SimModPF iType)
        {
            string[] sInfo = ReadRequiredArray(lLines, sID, 4);
            ModLine iLine = ParseEnum<ModLine>(sInfo[1], sID);
            int iHostPort;
            // Parsed with the current culture and not range-checked here; AddModuleConfiguration
            // rejects the port when another module already uses it.
            if (!int.TryParse(sInfo[2], out iHostPort))
            {
                throw new InvalidDataException("Invalid host port in configuration field '" + sID + "'.");
            }

            EthModCfg oModCfg = new EthModCfg(sInfo[0], iType, iLine, sInfo[3])
            {
                LocalPort = LocalPort
            };
            oModCfg.SetHostPort(iHostPort);
            AddModuleConfiguration(oModCfg);
            return oModCfg;
        }
        /// <summary>
        /// Needs at least five non-blank entries; entry 2 is the ModLine, entries 1 and 3 go to the
        /// constructor, and entry 4 goes to SetIP, so no host port is set here. Brightness comes
        /// from the named field, or 8 when the name is blank.
        /// </summary>
        private static EthModCfg AddSismoLinkMod(List<string> lLines, string sID, SimModPF iType, string sBrightness)
        {
            string[] sInfo = ReadRequiredArray(lLines, sID, 5);
            ModLine iLine = ParseEnum<ModLine>(sInfo[2], sID);
            EthModCfg oModCfg = new EthModCfg(sInfo[1], iType, iLine, sInfo[3])
            {
                LocalPort = LocalPort,
                DisplaysBrightness = ReadBrightness(lLines, sBrightness, 8)
            };
            oModCfg.SetIP(sInfo[4]);
            AddModuleConfiguration(oModCfg);
            return oModCfg;
        }



        #endregion
        #region read by app of config data


        /// <summary>
        /// Used to create configuration for IDC of the MCP
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>
        private static bool ReadMcpIdcMods_Data(List<string> lLines)
        {
            // Throws unless an MCP module exists, so it must run after the SIMMOD737_MCP module is
            // added.
            EthModCfg Mod = Find(SimModPF.MCP);
            if (Mod == null)
            {
                throw new InvalidDataException("MCP module configuration was not created.");
            }

            // Only the first MCP_EFIS entry is used, and the same value is given to both EFIS
            // components.
            string value = ReadRequiredArray(lLines, "MCP_EFIS", 1)[0];

            Mod.IdcModsList.Add(new IdcModCfg(ModLoc.Left, SimModType.EFIS_Left, value, true, "ALPHA", "NA", ""));
            Mod.IdcModsList.Add(new IdcModCfg(ModLoc.Right, SimModType.EFIS_Right, value, true, "ALPHA", "NA", ""));

            return true;
        }

        /// <summary>
        /// Used to create configuration for IDC of the MCP as per SC configuration file
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>
        private static bool ReadMcpIdcModsSC_Data(List<string> lLines)
        {
            // Same MCP lookup and MCP_EFIS handling as ReadMcpIdcMods_Data.
            EthModCfg Mod = Find(SimModPF.MCP);
            if (Mod == null)
            {
                throw new InvalidDataException("MCP module configuration was not created.");
            }

            string value = ReadRequiredArray(lLines, "MCP_EFIS", 1)[0];
            bool cap;
            // Both flags are read before either component is added, so a missing or unreadable
            // CAP_EFIS or FO_EFIS throws with the MCP component list still unchanged.
            if (!gff.TryReadBoolean(lLines, "CAP_EFIS", out cap))
            {
                throw new InvalidDataException("CAP_EFIS must contain True/False, 1/0, Yes/No or On/Off.");
            }

            bool fo;
            if (!gff.TryReadBoolean(lLines, "FO_EFIS", out fo))
            {
                throw new InvalidDataException("FO_EFIS must contain True/False, 1/0, Yes/No or On/Off.");
            }

            Mod.IdcModsList.Add(new IdcModCfg(ModLoc.Left, SimModType.EFIS_Left, value, cap, "ALPHA", "NA", ""));
            Mod.IdcModsList.Add(new IdcModCfg(ModLoc.Right, SimModType.EFIS_Right, value, fo, "ALPHA", "NA", ""));

            return true;
        }


        /// <summary>
        /// Used to read configuration data for gauges
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>
        ///
        private static bool ReadGauges_Data(List<string> lLines)
        {
            // Each field must list at least the given number of positions: nine for the flaps
            // gauge and two for every other gauge. All twelve gauges named here are created by the
            // Create*Gauges methods whatever the module lines are, so all twelve fields are
            // required.
            SetGaugePositions(lLines, SimModPF.MIP, SimModType.FlapsGauge, "FLAPS_POSITIONS", 9);
            SetGaugePositions(lLines, SimModPF.MIP, SimModType.HBPGauge, "HBP_POSITIONS", 2);

            SetGaugePositions(lLines, SimModPF.FOV, SimModType.FuelTempGauge, "FUEL_TEMP_POSITIONS", 2);
            SetGaugePositions(lLines, SimModPF.FOV, SimModType.EngineTempGauge, "EGT_POSITIONS", 2);
            SetGaugePositions(lLines, SimModPF.FOV, SimModType.CabinClimbGauge, "CABIN_CLIMB_POSITIONS", 2);
            SetGaugePositions(lLines, SimModPF.FOV, SimModType.CabinDifferentialPressure, "DIFF_PRESS_POSITIONS", 2);
            SetGaugePositions(lLines, SimModPF.FOV, SimModType.CabinAlt, "CABIN_ALT_POSITIONS", 2);
            SetGaugePositions(lLines, SimModPF.FOV, SimModType.PackPressureL, "DUCT_PRESS_L_POSITIONS", 2);
            SetGaugePositions(lLines, SimModPF.FOV, SimModType.PackPressureR, "DUCT_PRESS_R_POSITIONS", 2);
            // The key for the pack temperature gauge is read as "@TEMP_POSITIONS", including the
            // "@".
            SetGaugePositions(lLines, SimModPF.FOV, SimModType.PackTempGauge, "@TEMP_POSITIONS", 2);
            SetGaugePositions(lLines, SimModPF.FOV, SimModType.PressValveGauge, "VALVE_POSITIONS", 2);

            SetGaugePositions(lLines, SimModPF.AOV, SimModType.OxyGauge, "OXY_POSITIONS", 2);

            return true;
        }

        /// <summary>
        /// Used to read configuration data for servos
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>
        ///
        private static bool ReadServos_Data(List<string> lLines)
        {
            // Uses the first PED module and its RUDDER_TRIM component at ModLoc.Center, which is
            // where every pedestal ModLine case creates it.
            EthModCfg Mod = Find(SimModPF.PED);
            IdcModCfg idc = Mod == null ? null : Mod.Find(SimModType.RUDDER_TRIM, ModLoc.Center);
            if (idc == null)
            {
                throw new InvalidDataException("RUDDER_TRIM module configuration was not created.");
            }

            // Needs at least 3 trim positions. RUDDER_TRIM is created for every listed pedestal
            // line, and for any other line this throws.
            idc.AllServoPos = ReadPositionList(lLines, "TRIM_POSITIONS", 3);
            return true;
        }

        /// <summary>
        /// Looks up the gauge by type on the first module of moduleType; a missing module or gauge
        /// throws with the gauge type in the message.
        /// </summary>
        private static void SetGaugePositions(List<string> lines, SimModPF moduleType, SimModType gaugeType, string fieldName, int minimumPositions)
        {
            EthModCfg module = Find(moduleType);
            GaugeCfg gauge = module == null ? null : module.Find(gaugeType);
            if (gauge == null)
            {
                throw new InvalidDataException("Gauge configuration '" + gaugeType + "' was not created.");
            }

            // Replaces any earlier value with the normalized list built by ReadPositionList.
            gauge.AllGaugePos = ReadPositionList(lines, fieldName, minimumPositions);
        }

        /// <summary>
        /// Every element, not just the first minimumPositions, must parse as a byte (0..255). The
        /// result is rebuilt from the parsed numbers and joined with ';', so leading zeros are
        /// dropped: "010;20;255" becomes "10;20;255", while "10;256" throws at position 1. A blank
        /// element after the required ones fails the parse and throws too.
        /// </summary>
        private static string ReadPositionList(List<string> lines, string fieldName, int minimumPositions)
        {
            string[] values = ReadRequiredArray(lines, fieldName, minimumPositions);
            byte[] positions = new byte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                byte parsed;
                if (!byte.TryParse(values[i], out parsed))
                {
                    throw new InvalidDataException("Invalid servo position '" + values[i] + "' at position " + i + " of '" + fieldName + "'. Values must be between 0 and 255.");
                }

                positions[i] = parsed;
            }

            return string.Join(";", positions.Select(position => position.ToString()).ToArray());
        }
        /// <summary>
        /// Used to create configuration for IDC of the Pedestal
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>
        ///
        private static bool CreatePedIdcMods_Data(List<string> lLines)
        {
            string[] sValues = null;

            EthModCfg Mod = null;
            IdcModCfg oIDCMod = null;
            Boolean bRes = true;

            try
            {


                // Adds pedestal components according to the first PED module's ModLine; a ModLine
                // with no case below gets only OXY_1.
                Mod = Find(SimModPF.PED);
                if (Mod == null)
                {
                    throw new InvalidDataException("Pedestal module configuration was not created.");
                }


                switch (Mod.Line)
                {
                    case ModLine.ModLine_737CL:
                    case ModLine.ModLine_CDU_MCDU:

                        // Create modules based on capt comm radio selection

                        sValues = ReadRequiredArray(lLines, "CAP_COMM_TYPE", 1);

                        // CAP_COMM_TYPE, matched ignoring case, decides the captain radio: VHF
                        // creates VHF_LEFT and RT creates RadioTunningModule, both at
                        // ModLoc.Captain; any other word throws.
                        if (string.Equals(sValues[0], "VHF", StringComparison.OrdinalIgnoreCase))
                        {
                            // capt VHF
                            oIDCMod = new IdcModCfg(ModLoc.Captain, SimModType.VHF_LEFT, "VX", true, "ALPHA", "NA", "");
                        }
                        else if (string.Equals(sValues[0], "RT", StringComparison.OrdinalIgnoreCase))
                        {
                            // capt RT only
                            oIDCMod = new IdcModCfg(ModLoc.Captain, SimModType.RadioTunningModule, "VX", true, "ALPHA", "NA", "");
                        }
                        else
                        {
                            throw new InvalidDataException("CAP_COMM_TYPE must be VHF or RT.");
                        }
                        Mod.IdcModsList.Add(oIDCMod);

                        sValues = ReadRequiredArray(lLines, "FO_COMM_TYPE", 1);

                        // Same rule for the first officer: VHF_RIGHT or RAD_RT at
                        // ModLoc.FirstOfficer, the two types SetEnabledAlternative looks for at
                        // position 11.
                        if (string.Equals(sValues[0], "VHF", StringComparison.OrdinalIgnoreCase))
                        {
                            // right VHF
                            oIDCMod = new IdcModCfg(ModLoc.FirstOfficer, SimModType.VHF_RIGHT, "VX", true, "ALPHA", "NA", "");
                        }
                        else if (string.Equals(sValues[0], "RT", StringComparison.OrdinalIgnoreCase))
                        {
                            // RT
                            oIDCMod = new IdcModCfg(ModLoc.FirstOfficer, SimModType.RAD_RT, "VX", true, "ALPHA", "NA", "");
                        }
                        else
                        {
                            throw new InvalidDataException("FO_COMM_TYPE must be VHF or RT.");
                        }
                        Mod.IdcModsList.Add(oIDCMod);

                        // Create modules that will need updating no matter what

                        sValues = ReadRequiredArray(lLines, "NAV_DIGITS", 1);
                        // Compared as exact strings, so only "5" or "6" pass; the value becomes
                        // the last constructor argument of both NAV components.
                        if (sValues[0] != "5" && sValues[0] != "6")
                        {
                            throw new InvalidDataException("NAV_DIGITS must be 5 or 6.");
                        }
                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.NAV1_Left, "VX", true, "ALPHA", "NA", sValues[0]);
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.NAV2_Right, "VX", true, "ALPHA", "NA", sValues[0]);
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.PEDESTAL_LIGHT_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        // Right light module is not added for V2 releases
                        if (string.IsNullOrWhiteSpace(Mod.Release) || Mod.Release.IndexOf("V2", StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            // The test is a case-insensitive substring search, so a Release of
                            // "v2.1" or "XV20" also drops the right light, while a null or blank
                            // Release keeps it.
                            oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.PEDESTAL_LIGHT_RIGHT, "VX", true, "ALPHA", "NA", "");
                            Mod.IdcModsList.Add(oIDCMod);
                        }

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.XPDRLeft, "VX", true, "ALPHA", "SINGLE", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.XPDRRight, "VX", true, "ALPHA", "SINGLE", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AUTOPILOT_PMDG_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AVIONICS_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.ANTI_ICE_LIGHT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RAD_RM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        sValues = ReadRequiredArray(lLines, "RUDDER_TRIM_VER", 1);
                        // Only ModLine_737CL and ModLine_CDU_MCDU take the rudder trim's third
                        // constructor value from RUDDER_TRIM_VER; every other ModLine passes "VX".
                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RUDDER_TRIM, sValues[0], true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        sValues = ReadRequiredArray(lLines, "RUDDER_TRIM_DIR", 1);
                        // oIDCMod still refers to the rudder trim component at this point, so
                        // SetDir gives RUDDER_TRIM_DIR to it; moving the next assignment above
                        // this call would give the direction to PEDESTAL_LEFT.
                        oIDCMod.SetDir(sValues[0]);


                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.PEDESTAL_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.HydPressModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        break;

                    case ModLine.ModLine_BC_101_114:

                        // ModLine_BC_101_114 always creates VHF_RIGHT at ModLoc.FirstOfficer and
                        // adds a second first-officer radio at ModLoc.Right; this case creates no
                        // HydPressModule and no captain radio.
                        oIDCMod = new IdcModCfg(ModLoc.FirstOfficer, SimModType.VHF_RIGHT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        sValues = ReadRequiredArray(lLines, "PED_FO_COMM", 2);
                        // PED_FO_COMM needs two entries: a defined SimModType name and the
                        // component's third constructor value. Example: "RAD_RT;VX" adds a RAD_RT
                        // component at ModLoc.Right with value VX.
                        oIDCMod = new IdcModCfg(ModLoc.Right, ParseEnum<SimModType>(sValues[0], "PED_FO_COMM"), sValues[1], true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.NAV1_Left, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.NAV2_Right, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.PEDESTAL_LIGHT_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.PEDESTAL_LIGHT_RIGHT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.XPDRLeft, "VX", true, "ALPHA", "SINGLE", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.XPDRRight, "VX", true, "ALPHA", "SINGLE", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AUTOPILOT_PMDG_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AVIONICS_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.ANTI_ICE_LIGHT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RAD_RM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RUDDER_TRIM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.PEDESTAL_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        break;

                    case ModLine.ModLine_PMDG737X:

                        // Captain-side components only, plus HydPressModule; with no first-officer
                        // radio, NAV2_Right, right light or right transponder created, their
                        // PEDESTAL_MODULES positions are skipped.
                        oIDCMod = new IdcModCfg(ModLoc.Captain, SimModType.VHF_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.NAV1_Left, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.PEDESTAL_LIGHT_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.XPDRLeft, "VX", true, "ALPHA", "SINGLE", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AUTOPILOT_PMDG_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AVIONICS_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.ANTI_ICE_LIGHT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RAD_RM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RUDDER_TRIM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.PEDESTAL_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.HydPressModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        break;

                    case ModLine.ModLine_SAITECH737X:

                        // Same component set as ModLine_PMDG737X except that no HydPressModule is
                        // created.
                        oIDCMod = new IdcModCfg(ModLoc.Captain, SimModType.VHF_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.NAV1_Left, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.PEDESTAL_LIGHT_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.XPDRLeft, "VX", true, "ALPHA", "SINGLE", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AUTOPILOT_PMDG_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AVIONICS_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.ANTI_ICE_LIGHT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RAD_RM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RUDDER_TRIM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.PEDESTAL_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        break;

                    case ModLine.ModLine_GARMIN1000_EFIS_RMU:
                        // The smallest set: captain VHF, NAV1_Left, left transponder, avionics,
                        // RAD_RM and RUDDER_TRIM, with no light, autopilot, anti-ice or
                        // PEDESTAL_LEFT component.
                        oIDCMod = new IdcModCfg(ModLoc.Captain, SimModType.VHF_LEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.NAV1_Left, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.XPDRLeft, "VX", true, "ALPHA", "SINGLE", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AVIONICS_MODULE, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RAD_RM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.RUDDER_TRIM, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        break;
                }

                // Add the rest here to all configurations

                oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.OXY_1, "VX", true, "ALPHA", "NA", "");
                // OXY_1 is added for every ModLine, including those with no case above.
                Mod.IdcModsList.Add(oIDCMod);


            }
            catch (Exception)
            {
                bRes = false;
                // The exception propagates with its original stack trace, so a caller never
                // receives false from this method.
                throw;
            }


            return bRes;
        }

        /// <summary>
        /// Used to create configuration for IDC of the MIP
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>

        private static bool CreateMipIdcMods_Data(List<string> lLines)
        {
            EthModCfg Mod = null;
            IdcModCfg oIDCMod = null;
            Boolean bRes = true;

            try
            {

                Mod = Find(SimModPF.MIP);
                // Reads Mod.Line directly, so it relies on the MIP module having been added before
                // this call.
                ModLine iLine = Mod.Line;

                switch (iLine)
                {
                    // Only ModLine_737CL and ModLine_CDU_MCDU get the sixteen MIP components
                    // below; ModLine_BC_101_114 and any other ModLine get only the Brightness
                    // component added after the switch.
                    case ModLine.ModLine_737CL:
                    case ModLine.ModLine_CDU_MCDU:

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.TransponderModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.TransponderModifierModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.AirspeedModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.HdgDisplayModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.AltimeterModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.VertSpeedModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.FuelModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.FuelQtyFModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.HBPressModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.GwModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        // FlapsDisplayModule, OpsModule and FuelQtyModule, like FLAPLEFT and
                        // FLAPRIGHT further down, have no position in MIP_MODULES and keep the
                        // enabled value given here.
                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.FlapsDisplayModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.OpsModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.FuelQtyModule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.ISPmodule, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Left, SimModType.FLAPLEFT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Right, SimModType.FLAPRIGHT, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        break;

                    case ModLine.ModLine_BC_101_114:
                        break;
                }

                oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.Brightness, "VX", true, "ALPHA", "NA", "");
                Mod.IdcModsList.Add(oIDCMod);
            }
            catch (Exception)
            {
                bRes = false;
                throw;
            }

            return bRes;
        }

        /// <summary>
        /// Used to create configuration for IDC of the Forward Overhead
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>

        private static bool CreateFwdOverIdcMods_Data(List<string> lLines)
        {
            EthModCfg Mod = null;
            IdcModCfg oIDCMod = null;
            Boolean bRes = true;

            try
            {


                Mod = Find(SimModPF.FOV);
                // Reads Mod.Line directly, so the forward overhead module must already be in the
                // list.
                ModLine iLine = Mod.Line;

                switch (iLine)
                {
                    // Three ModLines share the eighteen forward overhead components, one for each
                    // position of FWD_OVER_MODULES; any other ModLine gets only
                    // FWD_OVER_BRIGHTNESS.
                    case ModLine.ModLine_737CL:
                    case ModLine.ModLine_CDU_MCDU:
                    case ModLine.ModLine_BC_101_114:

                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVER_FUEL, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVER_AC, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_CAPTAIN_DOORL_L1, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_CAPTAIN_DOORS_L2, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_CAPTAIN_LIGHTS_L3, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_CAPTAIN_MISC_L4, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_CAPTAIN_DOORR_R1, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_CAPTAIN_DOORS_R2, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LTS_L1, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LTS_L2, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LTS_L3, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LTS_L4, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LOWER_L5, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LOWER_L6, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LOWER_R6, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LOWER_R5, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LTS_R1, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVERHEAD_CDU_LTS_R2, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        break;
                }

                oIDCMod = new IdcModCfg(ModLoc.Unknown, SimModType.FWD_OVER_BRIGHTNESS, "VX", true, "ALPHA", "NA", "");
                Mod.IdcModsList.Add(oIDCMod);
            }
            catch (Exception)
            {
                bRes = false;
                throw;
            }

            return bRes;
        }

        /// <summary>
        /// Used to create configuration for IDC of the Aft Overhead
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>

        private static bool CreateAftOverIdcMods_Data(List<string> lLines)
        {
            EthModCfg Mod = null;
            IdcModCfg oIDCMod = null;
            Boolean bRes = true;

            try
            {

                Mod = Find(SimModPF.AOV);
                // Reads Mod.Line directly, so the aft overhead module must already be in the list.
                ModLine iLine = Mod.Line;

                switch (iLine)
                {
                    // The ten aft overhead components are added out of numeric order;
                    // ReadEnabledMods finds each one by type, so this order does not change which
                    // position controls which component. ModLine_BC_101_114 and other ModLines get
                    // only AFT_OVER_BRIGHTNESS.
                    case ModLine.ModLine_737CL:
                    case ModLine.ModLine_CDU_MCDU:

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_7, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_4, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_1, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_6, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_9, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_3, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_2, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_0, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_5, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);

                        oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVERHEAD_8, "VX", true, "ALPHA", "NA", "");
                        Mod.IdcModsList.Add(oIDCMod);
                        break;

                    case ModLine.ModLine_BC_101_114:
                        break;
                }

                oIDCMod = new IdcModCfg(ModLoc.Center, SimModType.AFT_OVER_BRIGHTNESS, "VX", true, "ALPHA", "NA", "");
                Mod.IdcModsList.Add(oIDCMod);
            }
            catch (Exception)
            {
                bRes = false;
                throw;
            }

            return bRes;
        }

        /// <summary>
        /// Used to create configuration of the Instruments of the MIP
        /// </summary>
        private static void CreateMipGauges()
        {
            GaugeCfg oCfg = null;
            // Adds the flaps and hydraulic pressure gauges to the first MIP module whatever its
            // ModLine; ReadGauges_Data later requires FLAPS_POSITIONS and HBP_POSITIONS for them.
            EthModCfg Mod = Find(SimModPF.MIP);

            // Flaps Gauge
            oCfg = new GaugeCfg(SimModType.FlapsGauge, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);

            // Hydraulic Pressure Gauge
            oCfg = new GaugeCfg(SimModType.HBPGauge, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
        }

        /// <summary>
        /// Used to create configuration of the Instruments of the Fwd Overhead
        /// </summary>
        private static void CreateFwdOverGauges()
        {
            GaugeCfg oCfg = null;
            // Nine gauges, each matched by one *_POSITIONS field in ReadGauges_Data, added
            // whatever the forward overhead ModLine is.
            EthModCfg Mod = Find(SimModPF.FOV);

            oCfg = new GaugeCfg(SimModType.FuelTempGauge, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
            oCfg = new GaugeCfg(SimModType.EngineTempGauge, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
            oCfg = new GaugeCfg(SimModType.CabinClimbGauge, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
            oCfg = new GaugeCfg(SimModType.CabinDifferentialPressure, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
            oCfg = new GaugeCfg(SimModType.CabinAlt, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
            oCfg = new GaugeCfg(SimModType.PackPressureL, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
            oCfg = new GaugeCfg(SimModType.PackPressureR, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
            oCfg = new GaugeCfg(SimModType.PackTempGauge, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
            oCfg = new GaugeCfg(SimModType.PressValveGauge, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
        }

        /// <summary>
        /// Used to create configuration of the Instruments of the Aft Overhead
        /// </summary>
        private static void CreateAftOverGauges()
        {
            GaugeCfg oCfg = null;
            // Only the oxygen gauge, whose positions come from OXY_POSITIONS.
            EthModCfg Mod = Find(SimModPF.AOV);

            oCfg = new GaugeCfg(SimModType.OxyGauge, "VX", "ALPHA", "NA");
            Mod.GaugesList.Add(oCfg);
        }

        #endregion
        #region read Baseplates and Wiring Schedules data
        /// <summary>
        /// Used to read Baseplates data from the configuration lines
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>
        public static bool ReadBaseplates_Data(List<string> lLines)
        {
            // Each of the five modules must exist and have a non-blank BASEPLATE_* field; the
            // trimmed text is stored as it is in BaseplateVer. It expects the module list already
            // built by ReadSimMods_Data and throws otherwise.
            SetBaseplateVersion(lLines, "BASEPLATE_MCP", SimModPF.MCP);
            SetBaseplateVersion(lLines, "BASEPLATE_MIP", SimModPF.MIP);
            SetBaseplateVersion(lLines, "BASEPLATE_PED", SimModPF.PED);
            SetBaseplateVersion(lLines, "BASEPLATE_FOV", SimModPF.FOV);
            SetBaseplateVersion(lLines, "BASEPLATE_AOV", SimModPF.AOV);

            return true;
        }

        /// <summary>
        /// Used to read Wiring Schedule file paths from the configuration lines
        /// </summary>
        /// <returns>True if OK, otherwise False</returns>
        public static bool ReadWiringSch_Data(List<string> lLines)
        {
            // Each of the five modules must exist and have a non-blank WIRINGSCHEDULE_* path;
            // whether the file exists is not checked here.
            SetWiringSchedule(lLines, "WIRINGSCHEDULE_MCP", SimModPF.MCP);
            SetWiringSchedule(lLines, "WIRINGSCHEDULE_MIP", SimModPF.MIP);
            SetWiringSchedule(lLines, "WIRINGSCHEDULE_PED", SimModPF.PED);
            SetWiringSchedule(lLines, "WIRINGSCHEDULE_FOV", SimModPF.FOV);
            SetWiringSchedule(lLines, "WIRINGSCHEDULE_AOV", SimModPF.AOV);

            return true;
        }

        /// <summary>
        /// Only the first module of moduleType is updated, as Find returns the first match.
        /// </summary>
        private static void SetBaseplateVersion(List<string> lines, string fieldName, SimModPF moduleType)
        {
            EthModCfg module = Find(moduleType);
            if (module == null)
            {
                throw new InvalidDataException("Module configuration '" + moduleType + "' was not created.");
            }

            module.BaseplateVer = ReadRequiredField(lines, fieldName);
        }

        /// <summary>
        /// Relative paths are resolved against msPath, the config file's folder set by
        /// SetConfigFilePath or the constructor, or against the current directory when msPath is
        /// blank; rooted paths are kept as they are. GetFullPath then collapses "." and ".."
        /// segments, so "../ws/mcp.xml" next to a config in folder sim points to ws/mcp.xml beside
        /// sim, and the stored value is always absolute.
        /// </summary>
        private static void SetWiringSchedule(List<string> lines, string fieldName, SimModPF moduleType)
        {
            EthModCfg module = Find(moduleType);
            if (module == null)
            {
                throw new InvalidDataException("Module configuration '" + moduleType + "' was not created.");
            }

            string value = ReadRequiredField(lines, fieldName);
            string pathValue = Path.IsPathRooted(value)
                ? value
                : Path.Combine(string.IsNullOrWhiteSpace(msPath) ? Environment.CurrentDirectory : msPath, value);
            module.WireScheduleXml = Path.GetFullPath(pathValue);
        }

        public static void CreateVirtWiringSchedule(SimCard oSC, string sMod, string sRelease = "")
        {
        }

        #endregion

        #endregion
        #region private variables
        /// <summary>
        /// Guards SimModsCfgList, msPath and msConfigFilePath in the methods above.
        /// </summary>
        private static readonly object ConfigSync = new object();
        /// <summary>
        /// Shared by every instance and static method; entries are added only through
        /// AddModuleConfiguration, which keeps names per simulator and host ports unique. The
        /// lookups skip null items.
        /// </summary>
        private static readonly List<EthModCfg> SimModsCfgList = new List<EthModCfg>();
        /// <summary>
        /// Base folder for config.ini and for relative wiring-schedule paths; empty means the
        /// current directory.
        /// </summary>
        private static string msPath = string.Empty;
        /// <summary>
        /// Full path from SetConfigFilePath; once set it overrides msPath for locating the config
        /// file, and the constructor does not clear it.
        /// </summary>
        private static string msConfigFilePath = string.Empty;
        private static int miElemNr = 0;
        /// <summary>
        /// Inclusive scan bounds from the config; after a successful load each lies in 1000..65535,
        /// with the first no greater than the last.
        /// </summary>
        public static int ScanFirstPort = 0;
        public static int ScanLastPort = 0;
        /// <summary>
        /// Copied into every module built during a load, so ReadSimMods_Data assigns it before
        /// building them.
        /// </summary>
        public static int LocalPort = 0;
        public static int HostPort = 0;
        /// <summary>
        /// Trimmed SC_IP_BODY text from the user-folder data.cfg; empty rather than null once a
        /// load has passed the application check, and null before any load.
        /// </summary>
        public static string SimCardsIPBody = null;
        #endregion
    }
}
