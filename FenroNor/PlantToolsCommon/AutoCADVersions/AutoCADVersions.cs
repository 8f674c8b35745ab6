/*
 * Discovers installed AutoCAD-based Plant products by reading HKLM\SOFTWARE\Autodesk\AutoCAD and
 * turns each found version and language into an AutocadDefinition. InstalledAutocadPlantVersions
 * runs the scan in its constructor and is itself the list of results. It offers lookups by AutoCAD
 * version and by version plus Plant language. For each version key the scan groups the ACAD
 * product subkeys by code and reads location values from them. Once both location sets are known
 * it emits one definition per Plant language. AutocadDefinition stores registry names and paths
 * and derives its version, languages and country keys from them on each read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using log4net;
using Microsoft.Win32;

namespace FenroNor.PlantToolsCommon.AutoCADVersions
{
    public class AutocadDefinition
    {
        private static ILog Log => LogHelper.Log();

        public string AcadVersion { get; set; }
        /// <summary>
        /// Drops the first character of AcadVersion and parses the rest as a Version, e.g. "R24.0"
        /// gives 24.0 before the major lookup; a null or non-numeric remainder throws here.
        /// </summary>
        public AutoCADVersion AutoCADVersion => AutoCADVersionHelper.GetVersionFromMajor(new Version(AcadVersion.Substring(1)));
        public string AcadKey { get; set; }
        public string AcadLanguageKey { get; set; }
        /// <summary>
        /// Last path segment of the language folder; null when AcadLanguageLocation is null.
        /// </summary>
        public string AcadCountryKey => Path.GetFileName(AcadLanguageLocation);
        public string PlantKey { get; set; }
        public string PlantLanguageKey { get; set; }
        public string PlantCountryKey => Path.GetFileName(PlantLanguageLocation);

        public string AcadRegistryKey { get; set; }
        public string AcadLanguageRegistryKey { get; set; }
        public string PlantRegistryKey { get; set; }
        public string PlantLanguageRegistryKey { get; set; }

        public string AcadLocation { get; set; }
        public string AcadLanguageLocation { get; set; }
        public string PlantLocation { get; set; }
        public string PlantContentFolder { get; set; }
        public string PlantLanguageLocation { get; set; }
        /// <summary>
        /// Recomputed on each read; a null AcadLanguageRegistryKey also ends in the catch and gives
        /// Undefined.
        /// </summary>
        public Language AcadLanguage
        {
            get
            {
                try
                {
                    // Only the part after the colon is parsed as hex, e.g. "...:409" gives
                    // 0x409 = 1033. Anything unparsable yields Language.Undefined.
                    return LanguageHelper.GetLanguage(Convert.ToInt32(GetLanguageCode(AcadLanguageRegistryKey), 16));
                }
                catch (Exception)
                {
                    Log.Info("Not supported language format found: " + AcadLanguageRegistryKey);
                    return Language.Undefined;
                }
            }
        }
        /// <summary>
        /// Same parsing as AcadLanguage but from PlantLanguageRegistryKey; the list's language
        /// lookups match on this value.
        /// </summary>
        public Language PlantLanguage
        {
            get
            {
                try
                {
                    return LanguageHelper.GetLanguage(Convert.ToInt32(GetLanguageCode(PlantLanguageRegistryKey), 16));
                }
                catch (Exception)
                {
                    Log.Info("Not supported language format found: " + PlantLanguageRegistryKey);
                    return Language.Undefined;
                }
            }
        }

        public override string ToString()
        {
            // base.ToString() yields the type name, so the text carries the version and Plant
            // language but no paths.
            return $"{base.ToString()} <{AutoCADVersion}>, <{PlantLanguage}>";
        }

        /// <summary>
        /// The part of a registry key name after the last '\', '/' or ':' on every platform, e.g.
        /// "...\ACAD-1234:409" gives "409".
        /// </summary>
        internal static string GetLanguageCode(string registryKey)
        {
            // When none of the separators occurs, LastIndexOfAny gives -1 and the whole name is
            // returned.
            return registryKey.Substring(registryKey.LastIndexOfAny(new[] { '\\', '/', ':' }) + 1);
        }
    }

    /// <summary>
    /// The registry scan runs once, in the constructor, so later installs show up only in a new
    /// instance; definitions whose version maps to AutoCADVersion.None are not added.
    /// </summary>
    public class InstalledAutocadPlantVersions : List<AutocadDefinition>
    {
        public InstalledAutocadPlantVersions()
        {
            GetInstalledPlantVersions();
        }

        /// <summary>
        /// Builds a new list on each call; empty when the version is absent.
        /// </summary>
        public List<AutocadDefinition> this[AutoCADVersion acadVersion] => this.Where(o => o.AutoCADVersion == acadVersion).ToList();
        /// <summary>
        /// Prefers a definition with the given Plant language, then the first of that version in
        /// any language, then null; asking for a language that is not installed still returns the
        /// version's first entry.
        /// </summary>
        public AutocadDefinition this[AutoCADVersion acadVersion, Language language]
        {
            get
            {
                var definition = this.FirstOrDefault(o => o.AutoCADVersion == acadVersion && o.PlantLanguage == language);
                if (definition == null)
                {
                    definition = this[acadVersion].FirstOrDefault();
                }
                return definition;
            }
        }

        public bool Contains(AutoCADVersion acadVersion)
        {
            return this.Any(o => o.AutoCADVersion == acadVersion);
        }

        public bool Contains(AutoCADVersion acadVersion, Language language)
        {
            return this.Any(o => o.AutoCADVersion == acadVersion && o.PlantLanguage == language);
        }

        /// <summary>
        /// Opens the subkey read-only; subReg is null when baseKey is null or the subkey is
        /// missing, which lets the chain below stop at the first absent level.
        /// </summary>
        bool RegSubKeyExists(RegistryKey baseKey, string subKeyName, out RegistryKey subReg)
        {
            subReg = null;
            if (baseKey != null)
            {
                subReg = baseKey.OpenSubKey(subKeyName, false);
            }

            return (subReg != null);
        }


        /// <summary>
        /// These three methods each open one level of HKLM\SOFTWARE\Autodesk\AutoCAD and report the
        /// full key name, which starts with HKEY_LOCAL_MACHINE and so can be passed to
        /// Registry.GetValue.
        /// </summary>
        RegistryKey GetSoftwareBaseReg(out string subRegName)
        {
            string regName = "SOFTWARE";
            RegistryKey subReg = null;
            subRegName = null;
            if (RegSubKeyExists(Registry.LocalMachine, regName, out subReg))
            {
                subRegName = subReg.Name;
            }
            return subReg;
        }

        RegistryKey GetAutodeskBaseReg(out string subRegName)
        {
            string regName = "Autodesk";
            RegistryKey subReg = null;
            subRegName = null;
            string sub;
            if (RegSubKeyExists(GetSoftwareBaseReg(out sub), regName, out subReg))
            {
                subRegName = subReg.Name;
            }
            return subReg;
        }

        RegistryKey GetAutoCADBaseReg(out string subRegName)
        {
            string regName = "AutoCAD";
            RegistryKey subReg = null;
            subRegName = null;
            string sub;
            if (RegSubKeyExists(GetAutodeskBaseReg(out sub), regName, out subReg))
            {
                subRegName = subReg.Name;
            }
            return subReg;
        }

        /// <summary>
        /// Each subkey name of the AutoCAD key is treated as a version key and scanned separately.
        /// </summary>
        void GetInstalledPlantVersions()
        {
            string acadSubRegName;
            RegistryKey acadBaseReg = GetAutoCADBaseReg(out acadSubRegName);
            if (acadBaseReg != null)
            {
                foreach (string acadVerKey in acadBaseReg.GetSubKeyNames())
                {
                    // Maps a product code to the full names of the ACAD subkeys with that code
                    // plus their Variables children.
                    var acadSubKeys = GetAcadSubKeys(acadBaseReg, acadVerKey);
                    //find acad and plant module under acad product file
                    string acadLocation = null;
                    Dictionary<string, string> acadLanguageLocation = null;
                    string plantLocation = null, plantKey = null;
                    Dictionary<string, string> plantLanguageLocation = null;
                    string plantContentFolder = null;
                    bool definitionsAdded = false;

                    foreach (var sk in acadSubKeys)
                    {
                        // The group whose code ends in "17" supplies the AutoCAD, Plant and
                        // content locations and the Plant language folders; the group ending in
                        // "01" supplies plantKey and the AutoCAD language folders; a later group
                        // with the same suffix overwrites these.
                        if (sk.Key.EndsWith("17"))
                        {
                            acadLocation = GetAcadLocation(sk.Key, sk.Value);
                            plantLocation = GetPlantLocation(sk.Key, sk.Value);
                            plantLanguageLocation = GetLanguageLocation(sk.Key, sk.Value);
                            plantContentFolder = GetPlantContentFolder(sk.Key, sk.Value);
                        }
                        else if (sk.Key.EndsWith("01"))
                        {
                            plantKey = sk.Key;
                            acadLanguageLocation = GetLanguageLocation(sk.Key, sk.Value);
                        }

                        // Definitions are built once per version key, at the first group where
                        // both locations and both language maps are present; groups visited after
                        // that add nothing.
                        if (!definitionsAdded && !string.IsNullOrEmpty(acadLocation) && acadLanguageLocation != null &&
                            !string.IsNullOrEmpty(plantLocation) && plantLanguageLocation != null)
                        {
                            definitionsAdded = true;
                            //add acad module for each plant language
                            foreach (var plantLanguage in plantLanguageLocation)
                            {
                                // One definition per Plant language code. The AutoCAD language
                                // folder is looked up under the same code and is null when the
                                // AutoCAD map lacks it. The Plant key fields use sk.Key, the group
                                // visited when the condition first held. Language keys join a code
                                // and language with ':', so AcadLanguage and PlantLanguage read
                                // the language back from after that colon.
                                AutocadDefinition acadPlantDef = new AutocadDefinition
                                {
                                    AcadVersion = acadVerKey,

                                    AcadLocation = acadLocation,
                                    AcadKey = plantKey,
                                    AcadRegistryKey = Path.Combine(acadSubRegName, acadVerKey, plantKey ?? ""),
                                    AcadLanguageLocation =
                                        acadLanguageLocation.ContainsKey(plantLanguage.Key) ? acadLanguageLocation[plantLanguage.Key] : null,
                                    AcadLanguageKey = plantKey + ":" + plantLanguage.Key,
                                    AcadLanguageRegistryKey = Path.Combine(acadSubRegName, acadVerKey, plantKey + ":" + plantLanguage.Key),

                                    PlantLocation = plantLocation,
                                    PlantKey = sk.Key ?? "",
                                    PlantRegistryKey = Path.Combine(acadSubRegName, acadVerKey, sk.Key ?? ""),
                                    PlantContentFolder = plantContentFolder,
                                    PlantLanguageLocation = plantLanguage.Value,
                                    PlantLanguageKey = sk.Key + ":" + plantLanguage.Key,
                                    PlantLanguageRegistryKey = Path.Combine(acadSubRegName, acadVerKey, sk.Key + ":" + plantLanguage.Key)
                                };

                                // AutoCADVersion is derived from acadVerKey here; version keys
                                // that map to None are dropped.
                                if (acadPlantDef.AutoCADVersion != AutoCADVersion.None)
                                {
                                    Add(acadPlantDef);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys the result by the text between the first and second '-' or ':' of each
        /// ACAD-prefixed name (case-insensitive prefix), e.g. "ACAD-1234:409" and "ACAD-1234:40C"
        /// share key "1234". Each list holds full registry names: the subkey itself and, when
        /// present, its Variables child, without duplicates; other subkeys are ignored.
        /// </summary>
        static Dictionary<string, List<string>> GetAcadSubKeys(RegistryKey acadBaseReg, string acadVerKey)
        {
            var subReg = acadBaseReg.OpenSubKey(acadVerKey, false);
            var subName = subReg.Name;
            Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();
            var acadRegSubKeys = subReg.GetSubKeyNames();
            if (acadRegSubKeys != null)
            {
                foreach (var acadSubKey in acadRegSubKeys)
                {
                    if (acadSubKey.StartsWith("ACAD", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var keyParts = acadSubKey.Split(new char[] { '-', ':' });
                        if (dict == null)
                        {
                            dict = new Dictionary<string, List<string>>();
                        }
                        var key = keyParts[1];
                        if (dict.ContainsKey(key) == false)
                        {
                            dict[key] = new List<string>();
                        }
                        var list = dict[key];

                        // Names built from subReg.Name keep the HKEY_LOCAL_MACHINE root that
                        // Registry.GetValue needs later.
                        var backRegValue = Path.Combine(subName, acadSubKey);

                        if (list.Contains(backRegValue) == false)
                        {
                            list.Add(backRegValue);
                        }

                        RegistryKey acadProfileBackKey = subReg.OpenSubKey(acadSubKey, false);
                        string acadBackName = acadProfileBackKey.Name;
                        foreach (string acadProfileBackSubKey in acadProfileBackKey.GetSubKeyNames())
                        {
                            if (acadProfileBackSubKey.Equals("Variables", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var subBackRegValue = Path.Combine(acadBackName, acadProfileBackSubKey);

                                if (list.Contains(subBackRegValue) == false)
                                {
                                    list.Add(subBackRegValue);
                                }
                            }
                        }
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// The first key in the list that has an AcadLocation value wins; null when none has it,
        /// since Registry.GetValue yields null here for a missing key or a missing value.
        /// </summary>
        string GetAcadLocation(string moduleKey, List<string> baseRegKeys)
        {
            string pathLocation = null;
            foreach (var baseReg in baseRegKeys)
            {
                object val = Registry.GetValue(baseReg, "AcadLocation", null);
                if (val != null)
                {
                    pathLocation = val as string;
                    break;
                }
            }

            return pathLocation;
        }

        /// <summary>
        /// For each key, a GlobUPILocation value wins; otherwise the VerticalEnvPath subkey is
        /// tried before moving to the next key.
        /// </summary>
        string GetPlantLocation(string moduleKey, List<string> baseRegKeys)
        {
            string pathLocation = null;
            foreach (var baseReg in baseRegKeys)
            {
                object val = Registry.GetValue(baseReg, "GlobUPILocation", null);
                if (val != null)
                {
                    pathLocation = val as string;
                    break;
                }
                else
                {
                    // A null value name reads the key's default, unnamed value.
                    val = Registry.GetValue(Path.Combine(baseReg, "VerticalEnvPath"), null, null);
                    if (val != null)
                    {
                        pathLocation = val as string;
                        break;
                    }
                }
            }

            return pathLocation;
        }

        string GetPlantContentFolder(string moduleKey, List<string> baseRegKeys)
        {
            string pathLocation = null;
            foreach (var baseReg in baseRegKeys)
            {
                // Reads the default value of the PLANTCONTENTFOLDER subkey under each key in turn.
                object val = Registry.GetValue(baseReg + "\\PLANTCONTENTFOLDER", string.Empty, null);
                if (val != null)
                {
                    pathLocation = val as string;
                    break;
                }
            }

            return pathLocation;
        }

        /// <summary>
        /// Maps a language code to a folder, the code being the text after the last separator of
        /// the key name. UPILocation is used as stored, while LPUPILocation is cut to its
        /// directory, e.g. "D:\A\B\f.x" gives "D:\A\B". Keys sharing a code overwrite earlier ones.
        /// The result is null, not empty, when no key has either value, and the caller treats null
        /// as not yet found.
        /// </summary>
        Dictionary<string, string> GetLanguageLocation(string moduleKey, List<string> baseRegKeys)
        {
            Dictionary<string, string> languageLocations = null;
            foreach (var baseReg in baseRegKeys)
            {
                string lang = null;

                object val = Registry.GetValue(baseReg, "UPILocation", null);
                if (val != null)
                {
                    lang = AutocadDefinition.GetLanguageCode(baseReg);
                    if(languageLocations == null)
                    {
                        languageLocations = new Dictionary<string, string>();
                    }
                    languageLocations[lang] = val as string;
                }
                else
                {
                    val = Registry.GetValue(baseReg, "LPUPILocation", null);
                    if (val != null)
                    {
                        lang = AutocadDefinition.GetLanguageCode(baseReg);
                        if (languageLocations == null)
                        {
                            languageLocations = new Dictionary<string, string>();
                        }

                        languageLocations[lang] = Path.GetDirectoryName(val as string);
                    }
                }
            }
            return languageLocations;
        }
    }
}
