/*
 * Provides an explorer ribbon button that asks the add-in's call manager to retrieve a parked
 * call, taking its caption from the language controller at creation and again whenever the
 * language is updated.
 */
using System;
using System.Reflection;
using Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonsTab;
using Lorvolin.LoggerIF;
using Microsoft.Office.Core;

namespace Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonItems
{
    public class ParkRetrieveRibbonItem : AbstractExplorerRibbonItem
    {
        public ParkRetrieveRibbonItem(AbstractExplorerRibbonTab ribbonTab)
            : base(ribbonTab)
        {
            DebugLog.Instance.Enter(MethodInfo.GetCurrentMethod());
            this.FeatureName = "Call.ParkRetrieve";
            base.Caption = Lorvolin.CA.OutlookIntegrationCommon.Language.OILanguageController.GetInstance.Call.ParkPickup;
            this.Image = Lorvolin.CA.OutlookIntegration2010.Properties.Resources.parkRetrieve_png32;
            DebugLog.Instance.Exit(MethodInfo.GetCurrentMethod());
        }

        public override void OnAction(IRibbonControl control)
        {
            DebugLog.Instance.Enter(MethodInfo.GetCurrentMethod());
            // Any exception from the retrieve is logged by its message only and not rethrown, so
            // it never propagates out of the ribbon click handler and the exit log still runs.
            try
            {
                WrappedExplorer.Manager.ThisAddIn.Controller.CallManager.ParkRetrieve();
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(MethodInfo.GetCurrentMethod(), e.Message);
            }
            DebugLog.Instance.Exit(MethodInfo.GetCurrentMethod());
        }

        protected override void UpdateLanguage()
        {
            DebugLog.Instance.Enter(MethodInfo.GetCurrentMethod());
            // The caption is read again from the language controller before the base update runs.
            this.Caption = Lorvolin.CA.OutlookIntegrationCommon.Language.OILanguageController.GetInstance.Call.ParkPickup;
            base.UpdateLanguage();
            DebugLog.Instance.Exit(MethodInfo.GetCurrentMethod());
        }

    }
}
