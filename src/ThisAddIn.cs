/*
 * Outlook add-in entry point. Initialize hooks the Startup and Shutdown events, and the host's
 * call to CreateRibbonExtensibilityObject makes and keeps the ribbon. Startup builds the
 * controller, the e-mail manager, the contact-menu manager, and then the explorer and inspector
 * managers. Shutdown deinitializes the window managers and the controller in the reverse order.
 */
using System;
using System.Reflection;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Outlook;
using Lorvolin.CA.OutlookIntegration2010.Explorer;
using Lorvolin.CA.OutlookIntegration2010.Inspector;
using Lorvolin.CA.OutlookIntegrationCommon;
using Lorvolin.CA.OutlookIntegrationCommon.Features;
using Lorvolin.CA.OutlookIntegrationCommon.RibbonContact;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010
{
    /// <summary>
    /// The add-in that Outlook loads: it makes the controller and managers at start-up and wraps
    /// Outlook's explorer and inspector windows.
    /// </summary>
    public partial class ThisAddIn : OutlookAddInBase
    {
        public Controller Controller { get; private set; }

        public EmailManager EmailManager { get; private set; }

        public RibbonContactMenuManager RibbonContactMenuManager { get; private set; }

        internal Ribbon Ribbon { get; private set; }

        internal ExplorerManager ExplorerManager { get; private set; }

        internal InspectorManager InspectorManager { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            // The base class's Initialize runs first; without these subscriptions neither handler
            // would run and every manager property would stay null.
            InternalStartup();
        }

        protected override IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            // The ribbon is kept for later use; VSTO asks for this object before it raises
            // Startup, so Ribbon is set before the controller and managers exist.
            Ribbon = new Ribbon(this);
            return Ribbon;
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            Controller = new Controller();
            EmailManager = new EmailManager();
            // Application is the host's Outlook object, which the base class has already set by
            // the time Startup fires.
            RibbonContactMenuManager = new RibbonContactMenuManager(Application);
            ExplorerManager = new ExplorerManager(this);
            // Construction and Initialize are separate steps, and Shutdown mirrors them with
            // Deinitialize.
            ExplorerManager.Initialize();
            InspectorManager = new InspectorManager(this);
            InspectorManager.Initialize();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            InspectorManager.Deinitialize();
            ExplorerManager.Deinitialize();
            Controller.Deinitialize();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void InternalStartup()
        {
            Startup += ThisAddIn_Startup;
            Shutdown += ThisAddIn_Shutdown;
        }
    }
}
