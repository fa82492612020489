/*
 * Base for the controls on an explorer's ribbon tab. It caches two flags, enabled and visible,
 * computed by the overridable CheckEnabled and CheckSupported, which default to true. It also
 * serves those flags, the label, image, menu content and pressed state to the tab's callbacks.
 * Initialize computes the flags and then subscribes to the static language-change event and the
 * explorer's selection-change event. A selection change recomputes both flags and invalidates the
 * ribbon; a language change only invalidates it, so the ribbon asks for labels again. Deinitialize
 * removes both subscriptions; until then the static event keeps the item reachable.
 */
using System;
using System.Drawing;
using System.Reflection;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.CA.OutlookIntegration2010.Explorer;
using Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonsTab;
using Lorvolin.CA.OutlookIntegrationCommon.CustomUI;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.LoggerIF;
using stdole;

namespace Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonItems
{
    /// <summary>
    /// Base for the controls of an explorer's ribbon tab. Enabled and visible are checked when
    /// the item is initialised and again whenever the explorer's selection changes.
    /// </summary>
    public abstract class AbstractExplorerRibbonItem
    {
        /// <summary>
        /// The owning tab. It provides the wrapped explorer and the ribbon invalidation.
        /// </summary>
        private readonly AbstractExplorerRibbonTab ribbonTab;
        /// <summary>
        /// The cached result of CheckEnabled, which GetEnabled returns without checking again.
        /// </summary>
        private bool isEnabled;
        /// <summary>
        /// The cached result of CheckSupported, which is what GetVisible returns.
        /// </summary>
        private bool isSupported;

        protected AbstractExplorerRibbonItem(AbstractExplorerRibbonTab ribbonTab)
        {
            this.ribbonTab = ribbonTab;
        }

        public string FeatureName { get; protected set; }

        public string Caption { get; protected set; }

        public Image Image { get; protected set; }

        public WrappedExplorer WrappedExplorer
        {
            get { return ribbonTab.WrappedExplorer; }
        }

        public virtual void Initialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // The flags are computed before the events are connected, so the ribbon's first query
            // already gets real values.
            isEnabled = CheckEnabled();
            isSupported = CheckSupported();
            ConnectEvents();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public virtual void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            DisconnectEvents();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public virtual string GetLabel()
        {
            return Caption;
        }

        /// <summary>
        /// Returns null when the image cannot be turned into a picture.
        /// </summary>
        public virtual IPictureDisp GetImage()
        {
            try
            {
                // Any failure to convert is logged, and null is returned in its place.
                return PictureConverter.ImageToPictureDisp(Image);
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
                return null;
            }
        }

        public virtual bool GetEnabled()
        {
            return isEnabled;
        }

        public virtual bool GetVisible()
        {
            return isSupported;
        }

        public virtual string GetContent()
        {
            // An empty string here means a menu with no entries.
            return string.Empty;
        }

        public virtual bool GetPressed()
        {
            // Returns false by default. Toggle items override this together with OnToggleAction.
            return false;
        }

        /// <summary>
        /// Does nothing by default. The tab calls this for a control whose Tag matches this item.
        /// </summary>
        public virtual void OnAction(IRibbonControl control)
        {
        }

        public virtual void OnToggleAction()
        {
        }

        protected virtual void UpdateLanguage()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // The text comes from GetLabel or its overrides; invalidating makes the ribbon call
            // them again.
            Invalidate();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        protected virtual bool CheckEnabled()
        {
            return true;
        }

        protected virtual bool CheckSupported()
        {
            return true;
        }

        /// <summary>
        /// Checks enabled and visible again, then has the ribbon ask for them.
        /// </summary>
        protected virtual void UpdateAvailability()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Both flags are refreshed before the single Invalidate, so the ribbon reads a
            // consistent pair.
            isEnabled = CheckEnabled();
            isSupported = CheckSupported();
            Invalidate();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        protected virtual void ConnectEvents()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            OILanguageManager.LanguageChanged += OILanguageManager_LanguageChanged;
            ((ExplorerEvents_10_Event)WrappedExplorer.Explorer).SelectionChange += Explorer_SelectionChange;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        protected virtual void DisconnectEvents()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            OILanguageManager.LanguageChanged -= OILanguageManager_LanguageChanged;
            ((ExplorerEvents_10_Event)WrappedExplorer.Explorer).SelectionChange -= Explorer_SelectionChange;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Has the ribbon ask for the controls' states again, through the tab.
        /// </summary>
        protected void Invalidate()
        {
            // The tab posts the call to the UI thread when needed.
            ribbonTab.Invalidate();
        }

        private void OILanguageManager_LanguageChanged()
        {
            UpdateLanguage();
        }

        private void Explorer_SelectionChange()
        {
            // Runs on every selection change in the wrapped explorer.
            UpdateAvailability();
        }
    }
}
