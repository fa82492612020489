/*
 * Plays a voice-mail file by handing its path to the operating system to open. The public
 * constructor makes the button form; the protected one lets the combo-box subclass pass withMenu
 * true, and that subclass then replaces FeatureName after this body runs.
 */
using System.Diagnostics;
using System.IO;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// A button for the one voice-mail file; plays it with the system's player.
    /// </summary>
    public class PlayBackWithPCWithoutMenuRibbonItem : AbstractPlayBackRibbonItem
    {
        public PlayBackWithPCWithoutMenuRibbonItem(AbstractInspectorRibbonTab ribbonTab) : this(ribbonTab, false)
        {
        }

        protected PlayBackWithPCWithoutMenuRibbonItem(AbstractInspectorRibbonTab ribbonTab, bool withMenu) : base(ribbonTab, withMenu)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            FeatureName = "NS1000.PlayBackWithPCWithoutMenu";
            Caption = OILanguageController.GetInstance.UnifiedMessaging.PlayBackWithPC;
            Image = Properties.Resources.playBackWithPC_png32;
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override void Play(FileInfo voiceMail)
        {
            // A file path is opened with the program associated with its type.
            Process.Start(voiceMail.FullName);
        }

        protected override void UpdateLanguage()
        {
            // Caption is read again before the base invalidates, so the ribbon shows the new
            // language.
            Caption = OILanguageController.GetInstance.UnifiedMessaging.PlayBackWithPC;
            base.UpdateLanguage();
        }
    }
}
