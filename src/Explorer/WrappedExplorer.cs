/*
 * Binds one Outlook explorer to a fresh Guid, its native window handle and an ExplorerRibbonTab.
 * The constructor subscribes to the explorer's Close event and initializes the tab. Deinitialize
 * runs either from that event or from the manager. It unsubscribes, raises BeforeClosing with the
 * id, deinitializes the tab, and removes the wrapper from its manager, in that order, so
 * BeforeClosing handlers still see a live tab.
 */
using System;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonsTab;
using Lorvolin.CA.OutlookIntegrationCommon.AddIn;
using Lorvolin.CA.OutlookIntegrationCommon.Win32Interop;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.Explorer
{
    /// <summary>
    /// An explorer window with its ribbon tab.
    /// </summary>
    public class WrappedExplorer
    {
        /// <summary>
        /// Window class name used with the caption to find the explorer's native window.
        /// </summary>
        private const string ExplorerWindowClass = "rctrl_renwnd32";

        public WrappedExplorer(ExplorerManager manager, Microsoft.Office.Interop.Outlook.Explorer explorer)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            Id = Guid.NewGuid();
            Manager = manager;
            Explorer = explorer;
            // The search uses the caption as it is at construction time. If no window matches both
            // class and title, FindWindowW returns a zero handle.
            Handle = UnsafeNativeMethods.FindWindowW(ExplorerWindowClass, explorer.Caption);
            ((ExplorerEvents_10_Event)explorer).Close += Explorer_Close;
            // The ribbon may not have loaded yet. The tab then starts with null and gets the
            // ribbon later through ExplorerManager.SetRibbonInstance.
            RibbonTab = new ExplorerRibbonTab(this, manager.ThisAddIn.Ribbon == null ? null : manager.ThisAddIn.Ribbon.RibbonUI);
            RibbonTab.Initialize();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Raised when the explorer closes, before its tab is deinitialised.
        /// </summary>
        public event WrappedDelegateEventHandler BeforeClosing;

        public Guid Id { get; private set; }

        public ExplorerManager Manager { get; private set; }

        public Microsoft.Office.Interop.Outlook.Explorer Explorer { get; private set; }

        public IntPtr Handle { get; private set; }

        public AbstractExplorerRibbonTab RibbonTab { get; private set; }

        public void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            ((ExplorerEvents_10_Event)Explorer).Close -= Explorer_Close;
            if (BeforeClosing != null)
            {
                // Handlers receive only the Guid, so they must match it against the Id they
                // stored.
                BeforeClosing(Id);
            }
            RibbonTab.Deinitialize();
            // Runs last, so while the earlier steps run, the manager's Find still returns this
            // wrapper.
            Manager.Remove(this);
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void Explorer_Close()
        {
            Deinitialize();
        }
    }
}
