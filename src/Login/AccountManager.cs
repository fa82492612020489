using System.Reflection;
using Lorvolin.CA.OutlookIntegration2010.ServiceAgent;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.Login
{
    public delegate void LoginStatusChangedEventHandler(string loginStatus);

    /// <summary>
    /// The user's account at the phone system: its log-in status and its settings.
    /// </summary>
    public class AccountManager
    {
        private readonly PhoneSystemServiceAgent serviceAgent;

        public AccountManager(PhoneSystemServiceAgent serviceAgent)
        {
            this.serviceAgent = serviceAgent;
            serviceAgent.LoginStatusChanged += ServiceAgent_LoginStatusChanged;
        }

        /// <summary>
        /// Raised with "Log In" or "Log Out".
        /// </summary>
        public event LoginStatusChangedEventHandler LoginStatusChanged;

        /// <summary>
        /// Asks the phone system to show the user's settings.
        /// </summary>
        public void ShowSettings()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            serviceAgent.ShowSettings();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void ServiceAgent_LoginStatusChanged(string loginStatus)
        {
            if (LoginStatusChanged != null)
            {
                LoginStatusChanged(loginStatus);
            }
        }
    }
}
