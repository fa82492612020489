/*
 * A button that opens the fax files listed in the owning tab's FilePathCollection, each with the
 * program associated with its type. The owning tab must be an InspectorNS1000RibbonTab, and the
 * button is shown only when that collection holds at least one fax file.
 */
using System;
using System.Diagnostics;
using System.IO;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationCommon.Features.NS1000;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// Shown when the mail carries fax files; opens them with the system's viewer.
    /// </summary>
    public class ViewFaxRibbonItem : AbstractInspectorRibbonItem
    {
        public ViewFaxRibbonItem(AbstractInspectorRibbonTab ribbonTab) : base(ribbonTab)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            FeatureName = "NS1000.ViewFax";
            Caption = OILanguageController.GetInstance.UnifiedMessaging.ViewFax;
            Image = Properties.Resources.viewFax_png32;
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        public override void OnAction()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            // One try covers the whole loop, so an exception on one file is logged and the files
            // after it are not opened; with three faxes and a failure on the second, the third is
            // not opened.
            try
            {
                var filePathCollection = ((InspectorNS1000RibbonTab)RibbonTab).FilePathCollection;
                if (filePathCollection.ContainsKey(FileType.Fax))
                {
                    foreach (FileInfo fax in filePathCollection[FileType.Fax])
                    {
                        Process.Start(fax.FullName);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message, e);
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override bool CheckSupported()
        {
            var filePathCollection = ((InspectorNS1000RibbonTab)RibbonTab).FilePathCollection;
            // Both the key and a non-empty list are required: a Fax entry holding an empty list
            // still hides the button.
            return filePathCollection.ContainsKey(FileType.Fax) && filePathCollection[FileType.Fax].Count > 0;
        }

        protected override void UpdateLanguage()
        {
            Caption = OILanguageController.GetInstance.UnifiedMessaging.ViewFax;
            base.UpdateLanguage();
        }
    }
}
