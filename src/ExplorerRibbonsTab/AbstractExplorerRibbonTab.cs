/*
 * Dispatches the ribbon's callbacks for an explorer's tab to the items that subclasses register
 * with AddRibbonItem, keyed by FeatureName. Each callback looks up its item by the control's Tag.
 * An unknown or empty Tag gives null, an empty string or false, and actions do nothing. Items
 * should be added before Initialize, which initializes only the items present at that time.
 * Invalidate can be called from any thread: it goes through the controller's UIThreadAccessor and
 * does nothing while Ribbon is still null. Deinitialize deinitializes every item and disposes
 * those that are IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Lorvolin.CA.OutlookIntegration2010.Explorer;
using Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonItems;
using Lorvolin.CA.OutlookIntegrationCommon.Utility;
using Lorvolin.LoggerIF;
using stdole;

namespace Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonsTab
{
    /// <summary>
    /// Base for explorer ribbon tabs. Each ribbon callback finds its item by the control's Tag,
    /// which is the item's FeatureName; an unknown Tag gives the callback's default.
    /// </summary>
    public abstract class AbstractExplorerRibbonTab
    {
        /// <summary>
        /// Keyed by FeatureName. Adding a second item with the same FeatureName replaces the first.
        /// </summary>
        private readonly Dictionary<string, AbstractExplorerRibbonItem> ribbonItemCollection = new Dictionary<string, AbstractExplorerRibbonItem>();

        protected AbstractExplorerRibbonTab(WrappedExplorer wrappedExplorer, IRibbonUI ribbon)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            WrappedExplorer = wrappedExplorer;
            Ribbon = ribbon;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Null until the ribbon has loaded and SetRibbonInstance or the constructor supplies it.
        /// </summary>
        public IRibbonUI Ribbon { get; set; }

        public WrappedExplorer WrappedExplorer { get; set; }

        public void SetRibbonInstance(IRibbonUI ribbonUI)
        {
            Ribbon = ribbonUI;
        }

        /// <summary>
        /// Has the ribbon ask for the controls' states again; a call from another thread is posted
        /// to the UI thread.
        /// </summary>
        public void Invalidate()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                // Reached through wrapper, manager, add-in and controller, so the controller must
                // exist when this runs.
                UIThreadAccessor uiThreadAccessor = WrappedExplorer.Manager.ThisAddIn.Controller.UIThreadAccessor;
                if (uiThreadAccessor.InvokeRequired)
                {
                    // Posts this same method to the UI thread and returns at once. The posted call
                    // takes the branch below.
                    uiThreadAccessor.BeginInvoke(new MethodInvoker(Invalidate));
                }
                else if (Ribbon != null)
                {
                    // With Ribbon still null, nothing happens. The ribbon queries the controls
                    // itself once it loads.
                    Ribbon.Invalidate();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public virtual void Initialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            try
            {
                // The try is outside the loop, so an item that throws stops the loop, and any
                // items after it stay uninitialized. The error is logged.
                foreach (AbstractExplorerRibbonItem ribbonItem in ribbonItemCollection.Values)
                {
                    ribbonItem.Initialize();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public virtual void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            foreach (AbstractExplorerRibbonItem ribbonItem in ribbonItemCollection.Values)
            {
                ribbonItem.Deinitialize();
                // Disposal follows Deinitialize, so the item has already removed its event
                // handlers when it is disposed.
                var disposable = ribbonItem as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public IPictureDisp GetImage(IRibbonControl control)
        {
            AbstractExplorerRibbonItem ribbonItem = GetRibbonItem(control);
            // An unknown control gets a null image.
            return ribbonItem != null ? ribbonItem.GetImage() : null;
        }

        public string GetLabel(IRibbonControl control)
        {
            AbstractExplorerRibbonItem ribbonItem = GetRibbonItem(control);
            return ribbonItem != null ? ribbonItem.GetLabel() : string.Empty;
        }

        public bool GetEnabled(IRibbonControl control)
        {
            AbstractExplorerRibbonItem ribbonItem = GetRibbonItem(control);
            // An unknown control is reported as disabled; the same pattern below reports it as
            // hidden and not pressed.
            return ribbonItem != null && ribbonItem.GetEnabled();
        }

        public bool GetVisible(IRibbonControl control)
        {
            AbstractExplorerRibbonItem ribbonItem = GetRibbonItem(control);
            return ribbonItem != null && ribbonItem.GetVisible();
        }

        public bool GetPressed(IRibbonControl control)
        {
            AbstractExplorerRibbonItem ribbonItem = GetRibbonItem(control);
            return ribbonItem != null && ribbonItem.GetPressed();
        }

        public string GetContent(IRibbonControl control)
        {
            AbstractExplorerRibbonItem ribbonItem = GetRibbonItem(control);
            return ribbonItem != null ? ribbonItem.GetContent() : string.Empty;
        }

        public void OnAction(IRibbonControl control)
        {
            AbstractExplorerRibbonItem ribbonItem = GetRibbonItem(control);
            if (ribbonItem != null)
            {
                ribbonItem.OnAction(control);
            }
        }

        public void OnToggleAction(IRibbonControl control)
        {
            AbstractExplorerRibbonItem ribbonItem = GetRibbonItem(control);
            if (ribbonItem != null)
            {
                // The item is not given the control; it keeps its own pressed state.
                ribbonItem.OnToggleAction();
            }
        }

        protected void AddRibbonItem(AbstractExplorerRibbonItem ribbonItem)
        {
            // FeatureName must be set before the item is added. A null key makes the dictionary
            // indexer throw.
            ribbonItemCollection[ribbonItem.FeatureName] = ribbonItem;
        }

        private AbstractExplorerRibbonItem GetRibbonItem(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            AbstractExplorerRibbonItem ribbonItem = null;
            // A null control or an empty Tag returns null without a lookup.
            if (control != null && !string.IsNullOrEmpty(control.Tag))
            {
                // On a miss, TryGetValue leaves ribbonItem at null.
                ribbonItemCollection.TryGetValue(control.Tag, out ribbonItem);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return ribbonItem;
        }
    }
}
