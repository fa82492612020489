/*
 * Forwards presence-panel actions to the shared Controller. MakeCall dials an extension through
 * its CallManager and logs any exception instead of rethrowing it, so a failed call does not
 * propagate into the UI event that triggered it.
 */
using System;
using System.Reflection;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.PresencePanel
{
    /// <summary>
    /// Carries out what the user does in the presence panel.
    /// </summary>
    public class PresencePanelController
    {
        private readonly Controller controller;

        public PresencePanelController(Controller controller)
        {
            this.controller = controller;
        }

        public void MakeCall(string extension)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                // Any result of the CallManager is ignored; the panel only starts the call.
                controller.CallManager.MakeCall(extension);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
    }
}
