/*
 * Builds the add-in's managers around one shared PhoneSystemServiceAgent, then connects that
 * agent. CallManager, AccountManager and PresencePanelManager each receive the same agent
 * instance. Connect runs only after all of them have it, so CallManager's handler for incoming
 * call commands is already attached when the connection opens. Deinitialize disconnects the agent
 * and then disposes the UI thread accessor; the managers themselves are not torn down here.
 */
using System.Reflection;
using Lorvolin.CA.OutlookIntegration2010.ServiceAgent;
using Lorvolin.CA.OutlookIntegrationCommon.Call;
using Lorvolin.CA.OutlookIntegrationCommon.Common;
using Lorvolin.CA.OutlookIntegrationCommon.Features.Presence;
using Lorvolin.CA.OutlookIntegrationCommon.Login;
using Lorvolin.CA.OutlookIntegrationCommon.Utility;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon
{
    /// <summary>
    /// Holds the managers through which the add-in works with the phone system and its settings.
    /// Made on the UI thread at start-up.
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// The one agent instance that every manager below shares.
        /// </summary>
        private readonly PhoneSystemServiceAgent serviceAgent = new PhoneSystemServiceAgent();

        public Controller()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            UIThreadAccessor = new UIThreadAccessor();
            SettingsManager = new SettingsManager();
            CallManager = new CallManager(serviceAgent);
            AccountManager = new AccountManager(serviceAgent);
            PresencePanelManager = new PresencePanelManager(serviceAgent);
            // Runs last so that every manager has been given the agent before the connection
            // opens.
            serviceAgent.Connect();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public UIThreadAccessor UIThreadAccessor { get; private set; }

        public SettingsManager SettingsManager { get; private set; }

        public CallManager CallManager { get; private set; }

        public AccountManager AccountManager { get; private set; }

        public PresencePanelManager PresencePanelManager { get; private set; }

        public void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            serviceAgent.Disconnect();
            // Disposed after the agent is disconnected.
            UIThreadAccessor.Dispose();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
    }
}
