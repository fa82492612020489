/*
 * A button that asks the add-in's account manager to show the user's settings. It keeps the base
 * class's checks, so it is always enabled and visible, and it refreshes its caption when the
 * language changes.
 */
using System;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// Asks the phone system to show the user's settings.
    /// </summary>
    public class SettingsRibbonItem : AbstractInspectorRibbonItem
    {
        public SettingsRibbonItem(AbstractInspectorRibbonTab ribbonTab) : base(ribbonTab)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            FeatureName = "NS1000.Settings";
            Caption = OILanguageController.GetInstance.UnifiedMessaging.Settings;
            Image = Properties.Resources.settings_png32;
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        public override void OnAction()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            // Exceptions from ShowSettings are logged and not passed back to the ribbon callback.
            try
            {
                WrappedInspector.Manager.ThisAddIn.Controller.AccountManager.ShowSettings();
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override void UpdateLanguage()
        {
            // Caption must change before the base call, because the base only invalidates and the
            // ribbon then reads Caption through GetLabel.
            Caption = OILanguageController.GetInstance.UnifiedMessaging.Settings;
            base.UpdateLanguage();
        }
    }
}
