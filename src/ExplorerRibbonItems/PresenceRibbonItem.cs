/*
 * Shows and hides the presence panel in an explorer window as a ribbon toggle, while a
 * PresenceCustomTaskPaneManager created in Initialize owns the pane itself. The isShown flag is
 * the one piece of shared state: GetLabel, GetPressed and OnToggleAction all branch on it, and
 * Hide, the pane-closed handler and UpdateAvailability clear it. Showing reads Orientation and
 * PresenceView from the settings manager, and pane orientation updates write position, size and
 * orientation back. ConnectEvents, Deinitialize, HidePresence and Dispose use the manager without
 * a null check, so none of them may run before Initialize.
 */
using System;
using System.Drawing;
using System.Reflection;
using Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonsTab;
using Lorvolin.CA.OutlookIntegration2010.Features.Presence;
using Lorvolin.CA.OutlookIntegrationCommon.PresencePanel;
using Lorvolin.LoggerIF;
using Lorvolin.CA.OutlookIntegrationCommon.Features.Presence;
using System.Windows.Forms;
using Lorvolin.CA.OutlookIntegrationCommon.Utility;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.CA.OutlookIntegrationCommon.CustomUI;
using Microsoft.Office.Tools;
using Lorvolin.CA.OutlookIntegrationCommon;


namespace Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonItems
{
    public class PresenceRibbonItem : AbstractExplorerRibbonItem, IDisposable
    {
        #region Field
        /// <summary>
        /// Set to true only in OnToggleAction after ShowPresencePaneControl returns, so a failed
        /// show leaves the button unpressed.
        /// </summary>
        private bool isShown;
        private PresenceCustomTaskPaneManager presenceCustomTaskPaneManager;
        #endregion

        #region Constructor
        public PresenceRibbonItem(AbstractExplorerRibbonTab ribbonTab)
            : base(ribbonTab)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            FeatureName = "Presence.Panel";
            Image = Properties.Resources.presence_png32;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
        #endregion
        
        #region Override Method
        public override void Initialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // A second Initialize reuses the existing manager instead of creating another one
            // whose events would never be connected.
            if (presenceCustomTaskPaneManager == null)
            {
                // The manager is created before base.Initialize runs, so anything the base does
                // there finds it set.
                presenceCustomTaskPaneManager = new PresenceCustomTaskPaneManager(WrappedExplorer);
            }
            base.Initialize();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public override void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Hide runs before the manager is deinitialized, while the pane still exists; it does
            // nothing if the panel is already hidden.
            Hide();
            presenceCustomTaskPaneManager.Deinitialize();
            base.Deinitialize();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public override string GetLabel()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Shown gives the hide text and hidden gives the show text, so the label names the
            // action the next click will take.
            if (isShown)
            {
                DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
                return OILanguageController.GetInstance.Presence.HidePresencePanel;
            }
            else
            {
                DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
                return OILanguageController.GetInstance.Presence.ShowPresencePanel;
            }
        }

        public override void OnToggleAction()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            if (isShown)
            {
                Hide();
            }
            else
            {
                // ShowPresencePanel catches its own exceptions, so ShowPresencePaneControl still
                // runs after a failed preparation.
                ShowPresencePanel();
                // The orientation is read again here even though ShowPresencePanel has already
                // stored it on the manager.
                string dockOrientation = WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("Orientation");
                presenceCustomTaskPaneManager.ShowPresencePaneControl(dockOrientation);
                isShown = true;
            }
            // Asks the ribbon to refresh, so the label and pressed state follow the new isShown
            // value.
            base.Invalidate();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public override bool GetPressed()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            if (isShown)
            {
                DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
                return true;
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return false;
        }

        protected override void ConnectEvents()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                base.ConnectEvents();
                // DisconnectEvents removes these same three handlers; this works because delegates
                // to the same method and target compare equal.
                WrappedExplorer.BeforeClosing += new OutlookIntegrationCommon.AddIn.WrappedDelegateEventHandler(WrappedExplorerBeforeClosing);
                presenceCustomTaskPaneManager.PanelOrientationUpdated += new PanelOrientationChangedEventHandler(PanelMgrPanelOrientationUpdated);
                presenceCustomTaskPaneManager.PanelOrientationClosed += new PanelOrientationClosedEventHandler(PanelMgrPanelOrientationClosed);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        protected override void DisconnectEvents()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                base.DisconnectEvents();
                WrappedExplorer.BeforeClosing -= new OutlookIntegrationCommon.AddIn.WrappedDelegateEventHandler(WrappedExplorerBeforeClosing);
                presenceCustomTaskPaneManager.PanelOrientationUpdated -= new PanelOrientationChangedEventHandler(PanelMgrPanelOrientationUpdated);
                presenceCustomTaskPaneManager.PanelOrientationClosed -= new PanelOrientationClosedEventHandler(PanelMgrPanelOrientationClosed);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        protected override void UpdateAvailability()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // When availability changes, an open panel is closed first, so it does not outlive the
            // item being disabled or hidden.
            if (isShown)
            {
                Hide();
            }
            base.UpdateAvailability();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
        #endregion

        #region Event Handler
        private void PanelMgrPanelOrientationClosed(object sender)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Only a CustomTaskPane sender resyncs isShown from its Visible property; any other
            // sender leaves the flag as it is.
            if (sender != null && sender is CustomTaskPane)
            {
                isShown = (sender as CustomTaskPane).Visible;
            }
            if (!isShown)
            {
                Hide();
            }
            Invalidate();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void PanelMgrPanelOrientationUpdated(object sender, string orientation)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            PanelScreenData panelScreenData = presenceCustomTaskPaneManager.ScreenData;
            // With no screen data, nothing is stored, and that includes the new orientation.
            if (panelScreenData != null)
            {
                // For example, XPos 100 is stored as the string "100" under PresenceXPos;
                // ShowPresencePanel later reads back only Orientation and PresenceView.
                WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("PresenceXPos", panelScreenData.XPos.ToString());
                WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("PresenceYPos", panelScreenData.YPos.ToString());
                WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("PresenceWidth", panelScreenData.Width.ToString());
                WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("PresenceHeight", panelScreenData.Height.ToString());
                WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("Orientation", orientation);
                // Save runs once after all five SetData calls, so they are written together.
                WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.Save();
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void WrappedExplorerBeforeClosing(Guid id)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Calls HidePresence directly and skips the isShown check, so the flag keeps its value
            // as the window closes.
            HidePresence();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
        #endregion

        #region Private Method
        private void Hide()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // The flag is cleared only if HidePresence did not throw; after a failure the button
            // stays pressed.
            if (isShown)
            {
                try
                {
                    HidePresence();
                    isShown = false;
                }
                catch (Exception e)
                {
                    ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void ShowPresencePanel()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            if (!isShown)
            {
                try
                {
                    string dockOrientation = WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("Orientation");
                    string presenceView = WrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("PresenceView");
                    // The user control is built from the saved PresenceView before the screen data
                    // is read, because that data depends on the control.
                    presenceCustomTaskPaneManager.InitializeUserControl(presenceView);
                    // Need to allow idle for new presence setup.
                    Application.DoEvents();

                    PanelScreenData panelScreenData = presenceCustomTaskPaneManager.GetPanelScreenData();
                    // Stored on the manager so PanelMgrPanelOrientationUpdated can later read it
                    // through ScreenData.
                    presenceCustomTaskPaneManager.ScreenData = panelScreenData;
                    presenceCustomTaskPaneManager.DockOrientation = dockOrientation;
                }
                catch (Exception e)
                {
                    ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void HidePresence()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            presenceCustomTaskPaneManager.HideControl();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
        #endregion

        # region IDisposable Members
        /// <summary>
        /// The class has no finalizer, so a call with disposing false does nothing; only the
        /// manager is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                presenceCustomTaskPaneManager.Dispose(); 
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Prevents a finalizer call on this object, because the manager has already been
            // disposed explicitly.
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Members
    }
}
