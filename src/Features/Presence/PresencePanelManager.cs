/*
 * Keeps the latest presence list from the phone-system service agent: the constructor fetches it
 * once and subscribes to the agent's change event, and each change re-fetches the whole list and
 * then raises PresenceListChanged.
 */
using System;
using System.Collections.Generic;
using Lorvolin.CA.OutlookIntegration2010.ServiceAgent;
using Lorvolin.CA.OutlookIntegrationDataContracts;

namespace Lorvolin.CA.OutlookIntegrationCommon.Features.Presence
{
    /// <summary>
    /// The presence list that the phone system reports.
    /// </summary>
    public class PresencePanelManager
    {
        private readonly PhoneSystemServiceAgent serviceAgent;

        public PresencePanelManager(PhoneSystemServiceAgent serviceAgent)
        {
            this.serviceAgent = serviceAgent;
            PresenceList = serviceAgent.GetPresence();
            serviceAgent.PresenceChanged += ServiceAgent_PresenceChanged;
        }

        public event EventHandler PresenceListChanged;

        public List<PresenceInfo> PresenceList { get; private set; }

        private void ServiceAgent_PresenceChanged(object sender, EventArgs e)
        {
            // The list is replaced before the event fires, so handlers read the new one; a
            // reference taken earlier still holds the old contents.
            PresenceList = serviceAgent.GetPresence();
            if (PresenceListChanged != null)
            {
                PresenceListChanged(this, EventArgs.Empty);
            }
        }
    }
}
