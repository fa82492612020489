/*
 * Base for a control on an inspector's ribbon tab, answering the ribbon's callbacks for label,
 * image, enabled, visible, combo-box content and actions. Enabled and visible are cached in two
 * fields from the overridable CheckEnabled and CheckSupported, so the callbacks return stored
 * values until UpdateAvailability recomputes them and invalidates. Initialize subscribes to the
 * static language-change event and Deinitialize unsubscribes; a language change runs
 * UpdateLanguage, which subclasses override to refresh Caption before invalidating. Defaults are
 * inert: enabled and visible, empty text, no combo items, no-op actions.
 */
using System;
using System.Drawing;
using System.Reflection;
using Lorvolin.CA.OutlookIntegration2010.Inspector;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationCommon.CustomUI;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.LoggerIF;
using stdole;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems
{
    /// <summary>
    /// Base for the controls of an inspector's ribbon tab. Enabled and visible are checked when
    /// the item is initialised and again on each availability update.
    /// </summary>
    public abstract class AbstractInspectorRibbonItem
    {
        private readonly AbstractInspectorRibbonTab ribbonTab;
        /// <summary>
        /// Cached for GetEnable; set by Initialize and UpdateAvailability.
        /// </summary>
        private bool isEnabled;
        /// <summary>
        /// Cached for GetVisible, so it decides whether the control is shown.
        /// </summary>
        private bool isSupported;

        protected AbstractInspectorRibbonItem(AbstractInspectorRibbonTab ribbonTab)
        {
            this.ribbonTab = ribbonTab;
        }

        public string FeatureName { get; protected set; }

        public string Caption { get; protected set; }

        public Image Image { get; protected set; }

        public WrappedInspector WrappedInspector
        {
            get { return ribbonTab.WrappedInspector; }
        }

        protected AbstractInspectorRibbonTab RibbonTab
        {
            get { return ribbonTab; }
        }

        public virtual void Initialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            isEnabled = CheckEnabled();
            isSupported = CheckSupported();
            // Subclasses may override ConnectEvents; an override that skips the base loses the
            // language subscription.
            ConnectEvents();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public virtual void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // The language event is static, so leaving it subscribed keeps this item reachable and
            // still invalidating after its tab is gone.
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
                // Converted on each call; any exception is logged and the ribbon gets null
                // instead.
                return PictureConverter.ImageToPictureDisp(Image);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
                return null;
            }
        }

        public virtual bool GetEnable()
        {
            return isEnabled;
        }

        public virtual bool GetVisible()
        {
            return isSupported;
        }

        public virtual string GetContent()
        {
            return string.Empty;
        }

        public virtual void OnAction()
        {
        }

        /// <summary>
        /// Combo-box callbacks default to no items and empty text; only items shown as combo boxes
        /// override them.
        /// </summary>
        public virtual int GetComboBoxItemCount()
        {
            return 0;
        }

        public virtual string GetComboBoxItemLabel(int index)
        {
            return string.Empty;
        }

        public virtual string GetComboBoxText()
        {
            return string.Empty;
        }

        public virtual void OnChange(string text)
        {
        }

        protected virtual void UpdateLanguage()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Only invalidates; overrides set the new Caption first and then call this, so the
            // ribbon's next GetLabel reads the updated text.
            Invalidate();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// By default every item is enabled and visible unless a subclass overrides these checks.
        /// </summary>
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
            isEnabled = CheckEnabled();
            isSupported = CheckSupported();
            // Invalidating after the fields are updated matters, because the ribbon re-queries
            // GetEnable and GetVisible, which return only the cached values.
            Invalidate();
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        protected virtual void ConnectEvents()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            OILanguageManager.LanguageChanged += OILanguageManager_LanguageChanged;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        protected virtual void DisconnectEvents()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            OILanguageManager.LanguageChanged -= OILanguageManager_LanguageChanged;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Has the ribbon ask for the controls' states again, through the tab.
        /// </summary>
        protected void Invalidate()
        {
            ribbonTab.Invalidate();
        }

        private void OILanguageManager_LanguageChanged()
        {
            UpdateLanguage();
        }
    }
}
