/*
 * Provides the inspector ribbon's contact button, plus a variant that ties the button's
 * availability to call-control state. The base class builds the contact menu from the inspector's
 * open item and shows either the email or the contact form of it. The derived class keeps the
 * active CallControlInfo in one field. The inspector's activation request fills that field,
 * call-control commands for the same call replace it, and an Idle status or a log-out clears it.
 * While the field is set, the button reports itself neither enabled nor supported. ConnectEvents
 * and DisconnectEvents add and remove the three handlers that drive this.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.CA.OutlookIntegration2010.Inspector;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationCommon.RibbonContact;
using Lorvolin.LoggerIF;
using Lorvolin.CA.OutlookIntegrationCommon.Features;
using Lorvolin.CA.OutlookIntegration2010.GetConfigParameters;
using Lorvolin.CA.OutlookIntegrationDataContracts;
using Lorvolin.CA.OutlookIntegrationCommon.Call;
using Lorvolin.CA.OutlookIntegrationCommon.Login;
using Lorvolin.CA.OutlookIntegrationCommon.Language;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems
{
    public class InspectorContactRibbonItem : AbstractInspectorRibbonItem
    {
        #region Members
        /// <summary>
        /// Starts empty and is replaced on each GetContent while an inspector is attached. With no
        /// inspector, the menu from the previous call is shown.
        /// </summary>
        private RibbonContactMenu ribbonContactMenu = new RibbonContactMenu();
        #endregion Members

        #region Constructor
        public InspectorContactRibbonItem(AbstractInspectorRibbonTab ribbonTab) : base(ribbonTab)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            FeatureName = "Common.Contact";
            Caption = OILanguageController.GetInstance.Call.Contact;
            Image = Properties.Resources.contact_png32;

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
        #endregion Constructor

        #region Override

        public override string GetContent()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (WrappedInspector != null)
            {
                ribbonContactMenu =
                    WrappedInspector.Manager.ThisAddIn.RibbonContactMenuManager.PopulateContactMenu(WrappedInspector.Inspector.CurrentItem) as
                    RibbonContactMenu;
            }

            // When the config flag is "1", no menu is shown and an empty string is returned.
            // Otherwise a MailItem gets the email menu and any other item gets the contact menu.
            if (GetConfigParamters.GetOutlookMailControlFlag() != "1")
            {
                if (WrappedInspector != null && WrappedInspector.Inspector.CurrentItem is MailItem)
                {
                    DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
                    return (string)ribbonContactMenu.ShowEmailContextMenu(0, 0);
                }
                DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
                return (string)ribbonContactMenu.ShowContactContextMenu(0, 0, false);
            }
            return "";
        }

        protected override void UpdateLanguage()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            Caption = OILanguageController.GetInstance.Call.Contact;
            base.UpdateLanguage();

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
        #endregion Override
    }

    public class InspectorContactRibbonCallControlItem : InspectorContactRibbonItem
    {
        /// <summary>
        /// Null means no call is attached to this inspector, and this is what CheckEnabled and
        /// CheckSupported test. It is written by Activate and OnCallControlCommandReceived and
        /// cleared by Deactivate.
        /// </summary>
        protected CallControlInfo currentCallControlInfo;

        public InspectorContactRibbonCallControlItem(AbstractInspectorRibbonTab ribbonTab) : base(ribbonTab)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override void ConnectEvents()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            // The base subscriptions are made first. A failure while adding the three handlers
            // below is logged and not rethrown, so some handlers may be attached and others not.
            base.ConnectEvents();
            try
            {
                if (WrappedInspector != null)
                {
                    WrappedInspector.ActivateCallControlRequest += Activate;
                    WrappedInspector.Manager.ThisAddIn.Controller.CallManager.CallControlCommandReceived += OnCallControlCommandReceived;
                    WrappedInspector.Manager.ThisAddIn.Controller.AccountManager.LoginStatusChanged += AccountManager_LoginStatusChanged;
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override void DisconnectEvents()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            // Removes the same three handlers that ConnectEvents adds. Removing a handler that was
            // never added has no effect.
            base.DisconnectEvents();
            try
            {
                if (WrappedInspector != null)
                {
                    WrappedInspector.ActivateCallControlRequest -= Activate;
                    WrappedInspector.Manager.ThisAddIn.Controller.CallManager.CallControlCommandReceived -= OnCallControlCommandReceived;
                    WrappedInspector.Manager.ThisAddIn.Controller.AccountManager.LoginStatusChanged -= AccountManager_LoginStatusChanged;
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override void UpdateAvailability()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            // Deactivate runs before the base call, so the base sees the cleared field once a call
            // turns Idle. Example: an update whose CallStatus is "Idle" clears the field, and
            // CheckEnabled then returns true.
            if (currentCallControlInfo != null && currentCallControlInfo.CallStatus == "Idle")
            {
                Deactivate();
            }
            base.UpdateAvailability();

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
        
        protected override bool CheckEnabled()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            bool result = false;

            // Does not consult the base class: the button is enabled exactly when no call is being
            // tracked.
            if (currentCallControlInfo == null)
            {
                result = true;
            }

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
            return result;
        }

        protected override bool CheckSupported()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            bool result = false;

            // Same rule as CheckEnabled: supported only when no call is being tracked.
            if (currentCallControlInfo == null)
            {
                result = true;
            }

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
            return result;
        }

        private void Activate(CallControlInfo callControlInfo)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            // A null argument is ignored, leaving any current call in place.
            if (callControlInfo != null)
            {
                currentCallControlInfo = callControlInfo;
                UpdateAvailability();
            }

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        private void Deactivate()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            currentCallControlInfo = null;
            if (WrappedInspector != null)
            {
                // Removing before adding leaves Activate subscribed exactly once, whether or not
                // it was already subscribed.
                WrappedInspector.ActivateCallControlRequest -= Activate;
                WrappedInspector.ActivateCallControlRequest += Activate;
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        private void OnCallControlCommandReceived(CallControlInfo callControlInfo)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            // Only commands for the tracked call are handled: those with the same CallId, or any
            // command flagged IsCallIdChanged, which lets the tracked call follow a new id.
            // Commands that arrive while nothing is tracked are ignored.
            if (currentCallControlInfo != null && callControlInfo != null &&
                ((currentCallControlInfo.CallId == callControlInfo.CallId) || callControlInfo.IsCallIdChanged))
            {
                // The newest object is kept in both branches, but the ribbon is refreshed only
                // when CompareTo reports a difference. That refresh is also where an Idle status
                // gets cleared.
                if (callControlInfo.CompareTo(currentCallControlInfo) != 0)
                {
                    currentCallControlInfo = callControlInfo;
                    UpdateAvailability();
                }
                else
                {
                    currentCallControlInfo = callControlInfo;
                }
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        private void AccountManager_LoginStatusChanged(string loginStatus)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            // This is an exact, case-sensitive match on "Log Out", and other statuses leave the
            // call state alone. Deactivate clears the call before UpdateAvailability re-evaluates
            // the button.
            if (loginStatus == "Log Out")
            {
                Deactivate();
                UpdateAvailability();
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
    }
}
