/*
 * Pairs one Outlook inspector window with its ribbon tab and ties their lifetimes together. The
 * constructor subscribes to the window's Close, then builds and initializes the tab; closing the
 * window runs Deinitialize, which unsubscribes, tears the tab down and removes the wrapper from
 * its manager. OnActivateCallControlRequest relays call control info to the subscribers of
 * ActivateCallControlRequest.
 */
using System;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationDataContracts;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.Inspector
{
    public delegate void ActivateCallControlRequestEventHandler(CallControlInfo callControlInfo);

    /// <summary>
    /// An inspector window with its ribbon tab.
    /// </summary>
    public class WrappedInspector
    {
        public WrappedInspector(InspectorManager manager, Microsoft.Office.Interop.Outlook.Inspector inspector)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            Manager = manager;
            Inspector = inspector;
            ((InspectorEvents_10_Event)inspector).Close += Inspector_Close;
            // The ribbon interface is null when the add-in's ribbon is not loaded yet;
            // InspectorManager.SetRibbonInstance supplies it later.
            RibbonTab = new InspectorNS1000RibbonTab(this, manager.ThisAddIn.Ribbon == null ? null : manager.ThisAddIn.Ribbon.RibbonUI);
            RibbonTab.Initialize();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Raised with the call made from this inspector, which its call control then follows.
        /// </summary>
        public event ActivateCallControlRequestEventHandler ActivateCallControlRequest;

        public InspectorManager Manager { get; private set; }

        public Microsoft.Office.Interop.Outlook.Inspector Inspector { get; private set; }

        public InspectorNS1000RibbonTab RibbonTab { get; private set; }

        public void OnActivateCallControlRequest(CallControlInfo callControlInfo)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // The null check skips the raise when no handler is attached.
            if (ActivateCallControlRequest != null)
            {
                ActivateCallControlRequest(callControlInfo);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            ((InspectorEvents_10_Event)Inspector).Close -= Inspector_Close;
            RibbonTab.Deinitialize();
            // Removal comes last, after the events and the tab are released; the manager's own
            // Deinitialize iterates a copy because of this removal.
            Manager.Remove(this);
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private void Inspector_Close()
        {
            Deinitialize();
        }
    }
}
