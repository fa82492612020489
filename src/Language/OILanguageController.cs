/*
 * Holds one process-wide set of UI captions, grouped into call, presence and unified-messaging
 * sections. Each section is built from the attributes of one child element of an embedded XML
 * resource named after the language. The singleton loads English the first time it is touched. A
 * later Load replaces all three sections and Language only when the resource exists, so a failed
 * switch keeps the previous set. Callers read captions through GetInstance and the section
 * properties.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.Language
{
    /// <summary>
    /// The captions of the current language, read from that language's embedded file.
    /// </summary>
    public class OILanguageController
    {
        /// <summary>
        /// The static initializer creates the instance, so the English captions are already loaded
        /// when GetInstance first returns.
        /// </summary>
        private static readonly OILanguageController instance = new OILanguageController();

        private OILanguageController()
        {
            Load("English");
        }

        public static OILanguageController GetInstance
        {
            get { return instance; }
        }

        public string Language { get; private set; }

        public CallLanguage Call { get; private set; }

        public PresenceLanguage Presence { get; private set; }

        public UnifiedMessagingLanguage UnifiedMessaging { get; private set; }

        /// <summary>
        /// Loads the language's captions; an unknown language leaves the current ones.
        /// </summary>
        public bool Load(string language)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // The resource name is the language plus ".xml", so "English" looks up "English.xml".
            // GetManifestResourceStream returns null when no such resource exists, which is the
            // unknown-language case below.
            using (Stream stream = typeof(OILanguageController).Assembly.GetManifestResourceStream(language + ".xml"))
            {
                if (stream == null)
                {
                    ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), "Unknown language " + language);
                    DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
                    // Returning before any property is assigned keeps Call, Presence,
                    // UnifiedMessaging and Language from the last successful load.
                    return false;
                }
                XElement root = XElement.Load(stream);
                // Each section is handed its own child element of the root, and its constructor
                // reads that element's attributes.
                Call = new CallLanguage(root.Element("Call"));
                Presence = new PresenceLanguage(root.Element("Presence"));
                UnifiedMessaging = new UnifiedMessagingLanguage(root.Element("UnifiedMessaging"));
                // Language is assigned last, after all three sections have been built from this
                // file.
                Language = language;
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return true;
        }
    }

    public class CallLanguage
    {
        internal CallLanguage(XElement captions)
        {
            // The explicit string cast on XAttribute yields null when the attribute is absent, so
            // a missing caption becomes a null property rather than an exception.
            Contact = (string)captions.Attribute("Contact");
            ParkPickup = (string)captions.Attribute("ParkPickup");
        }

        public string Contact { get; private set; }

        public string ParkPickup { get; private set; }
    }

    public class PresenceLanguage
    {
        internal PresenceLanguage(XElement captions)
        {
            ShowPresencePanel = (string)captions.Attribute("ShowPresencePanel");
            HidePresencePanel = (string)captions.Attribute("HidePresencePanel");
            PresenceTitle = (string)captions.Attribute("PresenceTitle");
            Extension = (string)captions.Attribute("Extension");
            Name = (string)captions.Attribute("Name");
            Status = (string)captions.Attribute("Status");
        }

        public string ShowPresencePanel { get; private set; }

        public string HidePresencePanel { get; private set; }

        public string PresenceTitle { get; private set; }

        public string Extension { get; private set; }

        public string Name { get; private set; }

        public string Status { get; private set; }
    }

    public class UnifiedMessagingLanguage
    {
        internal UnifiedMessagingLanguage(XElement captions)
        {
            ViewFax = (string)captions.Attribute("ViewFax");
            PlayBackWithPC = (string)captions.Attribute("PlayBackWithPC");
            PlayBackWithPhone = (string)captions.Attribute("PlayBackWithPhone");
            Settings = (string)captions.Attribute("Settings");
        }

        public string ViewFax { get; private set; }

        public string PlayBackWithPC { get; private set; }

        public string PlayBackWithPhone { get; private set; }

        public string Settings { get; private set; }
    }
}
