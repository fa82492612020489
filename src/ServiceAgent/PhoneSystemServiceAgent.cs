/*
 * Wraps the PhoneSystemServer singleton for the add-in. Connect subscribes to the server's
 * call-status, login-status, language and presence events and then applies the server's current
 * language, and Disconnect removes the same four handlers. Commands such as making calls, parking,
 * voice-mail playback and settings pass straight through. Call-status and presence reports are
 * converted into CallControlInfo and PresenceInfo values and raised on this agent's own events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lorvolin.CA.OutlookIntegrationCommon.Call;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.CA.OutlookIntegrationCommon.Login;
using Lorvolin.CA.OutlookIntegrationDataContracts;
using Lorvolin.LoggerIF;
using PhoneSystem;

namespace Lorvolin.CA.OutlookIntegration2010.ServiceAgent
{
    /// <summary>
    /// The add-in's one link to the phone-system server: it sends the managers' commands and
    /// hands the server's reports on as the add-in's own types.
    /// </summary>
    public class PhoneSystemServiceAgent
    {
        private readonly PhoneSystemServer server = PhoneSystemServer.Instance;

        public event CallControlCommandReceivedEventHandler CallControlCommandReceived;
        public event LoginStatusChangedEventHandler LoginStatusChanged;
        public event EventHandler PresenceChanged;

        public void Connect()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            server.CallStatusChanged += Server_CallStatusChanged;
            server.LoginStatusChanged += Server_LoginStatusChanged;
            // Language changes go straight to OILanguageManager, which reloads captions and raises
            // its own event only for a known language that differs from the current one.
            server.LanguageChanged += OILanguageManager.ChangeLanguage;
            server.PresenceChanged += Server_PresenceChanged;
            // Applied at connect so the captions match the server before any change event arrives;
            // an unknown language keeps the current captions.
            OILanguageManager.ChangeLanguage(server.Language);
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public void Disconnect()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            server.CallStatusChanged -= Server_CallStatusChanged;
            server.LoginStatusChanged -= Server_LoginStatusChanged;
            server.LanguageChanged -= OILanguageManager.ChangeLanguage;
            server.PresenceChanged -= Server_PresenceChanged;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public void ParkRetrieve()
        {
            server.ParkRetrieve();
        }

        /// <summary>
        /// Returns the new call's id.
        /// </summary>
        public string MakeCall(string number)
        {
            return server.MakeCall(number);
        }

        public void PlayVoiceMail(string path)
        {
            server.PlayVoiceMail(path);
        }

        public void ShowSettings()
        {
            server.ShowSettings();
        }

        public List<PresenceInfo> GetPresence()
        {
            // Builds a new list of new PresenceInfo objects from the server's entries on each
            // call.
            return server.Presence.Select(entry => new PresenceInfo { Extension = entry.Extension, Name = entry.Name, Status = entry.Status }).ToList();
        }

        private void Server_CallStatusChanged(string callId, string callStatus, bool isCallIdChanged)
        {
            if (CallControlCommandReceived != null)
            {
                // The three callback arguments are packed into one CallControlInfo, and
                // isCallIdChanged is passed through unchanged.
                CallControlCommandReceived(new CallControlInfo { CallId = callId, CallStatus = callStatus, IsCallIdChanged = isCallIdChanged });
            }
        }

        private void Server_LoginStatusChanged(string loginStatus)
        {
            if (LoginStatusChanged != null)
            {
                LoginStatusChanged(loginStatus);
            }
        }

        private void Server_PresenceChanged(object sender, EventArgs e)
        {
            if (PresenceChanged != null)
            {
                // Re-raised with the agent as sender and empty event args.
                PresenceChanged(this, EventArgs.Empty);
            }
        }
    }
}
