/*
 * Implements Outlook's ribbon extensibility. GetCustomUI serves embedded ribbon XML per ribbon id,
 * and the callbacks named in that XML route each control to the ribbon tab of the window that
 * raised it. Routing looks up control.Context first among wrapped explorers, then among wrapped
 * inspectors. When neither owns the control, it falls back to an empty, false, zero or null
 * answer. Toggle callbacks reach only explorer tabs and combo-box callbacks only inspector tabs.
 * Contact-menu actions place a call and, from an inspector, activate that inspector's call
 * control.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Lorvolin.CA.OutlookIntegration2010.Explorer;
using Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonsTab;
using Lorvolin.CA.OutlookIntegration2010.Inspector;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationDataContracts;
using Lorvolin.LoggerIF;
using stdole;

namespace Lorvolin.CA.OutlookIntegration2010
{
    /// <summary>
    /// The add-in's ribbon: the explorer's and the inspectors' XML, and the callbacks that it
    /// names, each handed to the tab of the window that control.Context is.
    /// </summary>
    [ComVisible(true)]
    public class Ribbon : IRibbonExtensibility
    {
        /// <summary>
        /// Supplies the explorer and inspector managers used for routing and the Controller used to
        /// place calls.
        /// </summary>
        private readonly ThisAddIn thisAddIn;

        public Ribbon(ThisAddIn thisAddIn)
        {
            this.thisAddIn = thisAddIn;
        }

        public IRibbonUI RibbonUI { get; private set; }

        public string GetCustomUI(string RibbonID)
        {
            // The mail-read and contact inspectors share one XML file. Any other ribbon id gets
            // null, which leaves that window without customization.
            switch (RibbonID)
            {
                case "Microsoft.Outlook.Explorer":
                    return GetResourceText("ExplorerRibbon.xml");
                case "Microsoft.Outlook.Mail.Read":
                case "Microsoft.Outlook.Contact":
                    return GetResourceText("InspectorRibbon.xml");
            }
            return null;
        }

        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            RibbonUI = ribbonUI;
            thisAddIn.ExplorerManager.SetRibbonInstance(ribbonUI);
            thisAddIn.InspectorManager.SetRibbonInstance(ribbonUI);
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public string GetLabel(IRibbonControl control)
        {
            // Explorer tabs are tried first; a context that is an inspector finds no explorer and
            // falls through.
            AbstractExplorerRibbonTab explorerTab = GetExplorerTab(control);
            if (explorerTab != null)
            {
                return explorerTab.GetLabel(control);
            }
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            // When neither window kind owns the context, an empty label is returned rather than
            // null.
            return inspectorTab != null ? inspectorTab.GetLabel(control) : string.Empty;
        }

        public IPictureDisp GetImage(IRibbonControl control)
        {
            AbstractExplorerRibbonTab explorerTab = GetExplorerTab(control);
            if (explorerTab != null)
            {
                return explorerTab.GetImage(control);
            }
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            return inspectorTab != null ? inspectorTab.GetImage(control) : null;
        }

        public bool GetEnabled(IRibbonControl control)
        {
            AbstractExplorerRibbonTab explorerTab = GetExplorerTab(control);
            if (explorerTab != null)
            {
                return explorerTab.GetEnabled(control);
            }
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            // Short-circuiting gives false for unowned controls, so they are disabled without
            // touching a null tab.
            return inspectorTab != null && inspectorTab.GetEnabled(control);
        }

        public bool GetVisible(IRibbonControl control)
        {
            AbstractExplorerRibbonTab explorerTab = GetExplorerTab(control);
            if (explorerTab != null)
            {
                return explorerTab.GetVisible(control);
            }
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            return inspectorTab != null && inspectorTab.GetVisible(control);
        }

        public string GetContent(IRibbonControl control)
        {
            AbstractExplorerRibbonTab explorerTab = GetExplorerTab(control);
            if (explorerTab != null)
            {
                return explorerTab.GetContent(control);
            }
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            return inspectorTab != null ? inspectorTab.GetContent(control) : string.Empty;
        }

        public void OnAction(IRibbonControl control)
        {
            AbstractExplorerRibbonTab explorerTab = GetExplorerTab(control);
            if (explorerTab != null)
            {
                explorerTab.OnAction(control);
                return;
            }
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            if (inspectorTab != null)
            {
                inspectorTab.OnAction(control);
            }
        }

        public bool GetPressed(IRibbonControl control)
        {
            AbstractExplorerRibbonTab explorerTab = GetExplorerTab(control);
            // Only explorer tabs hold pressed state; every other control reports unpressed.
            return explorerTab != null && explorerTab.GetPressed(control);
        }

        public void OnToggleAction(IRibbonControl control, bool pressed)
        {
            AbstractExplorerRibbonTab explorerTab = GetExplorerTab(control);
            if (explorerTab != null)
            {
                // Office's pressed value is not passed on; the tab receives only the control.
                explorerTab.OnToggleAction(control);
            }
        }

        public int GetItemCount(IRibbonControl control)
        {
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            // Combo-box item counts come only from inspector tabs; any other context yields an
            // empty list of zero items.
            return inspectorTab != null ? inspectorTab.GetComboBoxItemCount(control) : 0;
        }

        public string GetItemLabel(IRibbonControl control, int index)
        {
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            return inspectorTab != null ? inspectorTab.GetComboBoxItemLabel(control, index) : string.Empty;
        }

        public string GetText(IRibbonControl control)
        {
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            return inspectorTab != null ? inspectorTab.GetComboBoxText(control) : string.Empty;
        }

        public void OnChange(IRibbonControl control, string text)
        {
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            if (inspectorTab != null)
            {
                inspectorTab.OnChange(control, text);
            }
        }

        public bool IsNS1000Visible(IRibbonControl control)
        {
            InspectorNS1000RibbonTab inspectorTab = GetInspectorTab(control);
            // Outside an inspector this callback reports false, hiding the control.
            return inspectorTab != null && inspectorTab.IsNS1000Visible();
        }

        /// <summary>
        /// Dials the contact-menu entry's number; a call made from an inspector goes to that
        /// inspector's call control.
        /// </summary>
        public void OnContactMenuAction(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                // control.Tag carries the phone number that the contact menu stored on each
                // button. MakeCall returns the CallControlInfo for the new call.
                CallControlInfo callControlInfo = thisAddIn.Controller.CallManager.MakeCall(control.Tag);
                // When the context is not an inspector, for example an explorer, Find yields null,
                // and the call is placed without activating a call control.
                WrappedInspector wrappedInspector = thisAddIn.InspectorManager.Find(control.Context);
                if (wrappedInspector != null)
                {
                    wrappedInspector.OnActivateCallControlRequest(callControlInfo);
                }
            }
            catch (Exception e)
            {
                // A failure in placing the call or activating the call control is logged and not
                // rethrown into Office's callback.
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        private AbstractExplorerRibbonTab GetExplorerTab(IRibbonControl control)
        {
            // A null control short-circuits to null without asking the manager.
            WrappedExplorer wrappedExplorer = control == null ? null : thisAddIn.ExplorerManager.Find(control.Context);
            return wrappedExplorer != null ? wrappedExplorer.RibbonTab : null;
        }

        private InspectorNS1000RibbonTab GetInspectorTab(IRibbonControl control)
        {
            WrappedInspector wrappedInspector = control == null ? null : thisAddIn.InspectorManager.Find(control.Context);
            return wrappedInspector != null ? wrappedInspector.RibbonTab : null;
        }

        private static string GetResourceText(string name)
        {
            // Disposing the reader after ReadToEnd also closes the resource stream.
            using (var reader = new StreamReader(typeof(Ribbon).Assembly.GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
