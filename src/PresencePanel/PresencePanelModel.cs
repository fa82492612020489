/*
 * Adapts a PresencePanelManager to IPresencePanelModel for the panel. Until
 * SetPresencePanelProvider is called, PresenceList is a new empty list and no change events fire.
 * Afterwards the list is read from the manager on each access, and its changes are re-raised with
 * this model as sender.
 */
using System;
using System.Collections.Generic;
using Lorvolin.CA.OutlookIntegrationCommon.Features.Presence;
using Lorvolin.CA.OutlookIntegrationDataContracts;

namespace Lorvolin.CA.OutlookIntegrationCommon.PresencePanel
{
    public interface IPresencePanelModel
    {
        event EventHandler PresenceListChanged;

        List<PresenceInfo> PresenceList { get; }

        void SetPresencePanelProvider(PresencePanelManager presencePanelManager);
    }

    /// <summary>
    /// The presence list that the panel shows, taken from the PresencePanelManager.
    /// </summary>
    public class PresencePanelModel : IPresencePanelModel
    {
        private PresencePanelManager presencePanelManager;

        public event EventHandler PresenceListChanged;

        public List<PresenceInfo> PresenceList
        {
            // Before a provider is set, a new empty list is returned on each access, so callers
            // never get null.
            get { return presencePanelManager == null ? new List<PresenceInfo>() : presencePanelManager.PresenceList; }
        }

        public void SetPresencePanelProvider(PresencePanelManager presencePanelManager)
        {
            this.presencePanelManager = presencePanelManager;
            presencePanelManager.PresenceListChanged += PresencePanelManager_PresenceListChanged;
        }

        private void PresencePanelManager_PresenceListChanged(object sender, EventArgs e)
        {
            if (PresenceListChanged != null)
            {
                // Listeners see this model as sender, not the manager, together with empty event
                // args.
                PresenceListChanged(this, EventArgs.Empty);
            }
        }
    }
}
