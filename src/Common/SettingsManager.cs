/*
 * Loads key-value settings from XML in two layers: the defaults embedded in the assembly as a
 * resource, then the per-user file, whose entries overwrite defaults with the same key. Each child
 * element of a root is one setting, named by its local element name, with its text as the value.
 * SetData changes only the in-memory dictionary, and Save writes every entry back to the user
 * file, defaults included. Failures reading or writing the user file are logged and swallowed;
 * nothing guards the read of the embedded defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.Common
{
    /// <summary>
    /// The user's settings: the shipped defaults, overlaid by the settings file in the user's
    /// application-data folder.
    /// </summary>
    public class SettingsManager
    {
        /// <summary>
        /// Keys are element local names. A later Read overwrites an earlier value for the same key,
        /// which is how the user file overrides the defaults.
        /// </summary>
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        public SettingsManager()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lorvolin", "OutlookIntegration", "Settings.xml");
            // The defaults are read first, so a missing or unreadable user file still leaves every
            // default key present.
            using (Stream defaults = typeof(SettingsManager).Assembly.GetManifestResourceStream("DefaultSettings.xml"))
            {
                Read(XElement.Load(defaults));
            }
            try
            {
                // When no user file exists, the defaults stand unchanged.
                if (File.Exists(FilePath))
                {
                    // A malformed user file goes to the catch below. Entries already copied before
                    // a failure stay in place.
                    Read(XElement.Load(FilePath));
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public string FilePath { get; private set; }

        /// <summary>
        /// Returns the setting's value, or null for an unknown key.
        /// </summary>
        public string GetData(string key)
        {
            string value;
            // On a miss, TryGetValue leaves value at null, and that null is what is returned.
            settings.TryGetValue(key, out value);
            return value;
        }

        public void SetData(string key, string value)
        {
            // This only changes memory; the change reaches disk when Save is called.
            settings[key] = value;
        }

        public void Save()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                // Creates the folder chain under application data when it is missing, so the first
                // Save can succeed.
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                // Each key becomes an element name and its value the element's text. A key that is
                // not a valid XML name makes the XElement constructor throw, which the catch logs.
                new XElement("Settings", settings.Select(setting => new XElement(setting.Key, setting.Value))).Save(FilePath);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void Read(XElement root)
        {
            foreach (XElement setting in root.Elements())
            {
                // Value is the element's whole text content. If two elements share a name, the
                // last one wins.
                settings[setting.Name.LocalName] = setting.Value;
            }
        }
    }
}
