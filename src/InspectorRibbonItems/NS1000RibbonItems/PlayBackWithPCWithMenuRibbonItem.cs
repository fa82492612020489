using System.Diagnostics;
using System.IO;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// A combo box of the voice-mail files; plays it with the system's player.
    /// </summary>
    public class PlayBackWithPCWithMenuRibbonItem : AbstractPlayBackRibbonItem
    {
        public PlayBackWithPCWithMenuRibbonItem(AbstractInspectorRibbonTab ribbonTab) : base(ribbonTab, true)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            FeatureName = "NS1000.PlayBackWithPCWithMenu";
            Caption = OILanguageController.GetInstance.UnifiedMessaging.PlayBackWithPC;
            Image = Properties.Resources.playBackWithPC_png32;
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override void Play(FileInfo voiceMail)
        {
            Process.Start(voiceMail.FullName);
        }

        protected override void UpdateLanguage()
        {
            Caption = OILanguageController.GetInstance.UnifiedMessaging.PlayBackWithPC;
            base.UpdateLanguage();
        }
    }
}
