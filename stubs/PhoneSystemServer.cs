// Stand-in for the phone system's server (host: the PBX and its server). One in-process server:
// it prints each command that the add-in sends, and reports what the example host or a test
// tells it: call states, the log-in status, the presence list and the language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PhoneSystem
{
    public delegate void CallStatusReportHandler(string callId, string callStatus, bool isCallIdChanged);

    public delegate void ServerReportHandler(string value);

    public class PresenceEntry
    {
        public string Extension { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
    }

    public class PhoneSystemServer
    {
        private static readonly PhoneSystemServer instance = new PhoneSystemServer();
        private int lastCallId;

        public PhoneSystemServer()
        {
            Output = Console.Out;
            Language = "English";
            LoginStatus = "Log In";
            Presence = new List<PresenceEntry>();
        }

        public static PhoneSystemServer Instance
        {
            get { return instance; }
        }

        public event CallStatusReportHandler CallStatusChanged;
        public event ServerReportHandler LoginStatusChanged;
        public event ServerReportHandler LanguageChanged;
        public event EventHandler PresenceChanged;

        /// <summary>
        /// Where the server prints the commands it takes.
        /// </summary>
        public TextWriter Output { get; set; }

        public string Language { get; private set; }

        public string LoginStatus { get; private set; }

        public List<PresenceEntry> Presence { get; private set; }

        public void ParkRetrieve()
        {
            Output.WriteLine("server: park retrieve");
        }

        /// <summary>
        /// Dials the number from the user's phone; returns the new call's id.
        /// </summary>
        public string MakeCall(string number)
        {
            string callId = (++lastCallId).ToString();
            Output.WriteLine("server: make call {0} (call {1})", number, callId);
            return callId;
        }

        public void PlayVoiceMail(string path)
        {
            Output.WriteLine("server: play voice mail {0} on the user's phone", path);
        }

        public void ShowSettings()
        {
            Output.WriteLine("server: show settings");
        }

        public void ReportCallStatus(string callId, string callStatus, bool isCallIdChanged)
        {
            if (CallStatusChanged != null)
            {
                CallStatusChanged(callId, callStatus, isCallIdChanged);
            }
        }

        public void ReportLoginStatus(string loginStatus)
        {
            LoginStatus = loginStatus;
            if (LoginStatusChanged != null)
            {
                LoginStatusChanged(loginStatus);
            }
        }

        public void ReportLanguage(string language)
        {
            Language = language;
            if (LanguageChanged != null)
            {
                LanguageChanged(language);
            }
        }

        /// <summary>
        /// Sets an extension's name and status, adding the extension when it is new.
        /// </summary>
        public void ReportPresence(string extension, string name, string status)
        {
            PresenceEntry entry = Presence.FirstOrDefault(e => e.Extension == extension);
            if (entry == null)
            {
                entry = new PresenceEntry { Extension = extension };
                Presence.Add(entry);
            }
            entry.Name = name;
            entry.Status = status;
            if (PresenceChanged != null)
            {
                PresenceChanged(this, EventArgs.Empty);
            }
        }
    }
}
