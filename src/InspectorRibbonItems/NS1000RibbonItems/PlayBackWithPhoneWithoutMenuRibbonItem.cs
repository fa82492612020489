/*
 * Plays a voice-mail file through the add-in's call manager rather than on the computer.
 * Construction mirrors the PC variant: the public constructor gives the button form and the
 * protected one serves the combo-box subclass, whose FeatureName replaces the one set here.
 */
using System.IO;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// A button for the one voice-mail file; plays it through the phone system on the user's phone.
    /// </summary>
    public class PlayBackWithPhoneWithoutMenuRibbonItem : AbstractPlayBackRibbonItem
    {
        public PlayBackWithPhoneWithoutMenuRibbonItem(AbstractInspectorRibbonTab ribbonTab) : this(ribbonTab, false)
        {
        }

        protected PlayBackWithPhoneWithoutMenuRibbonItem(AbstractInspectorRibbonTab ribbonTab, bool withMenu) : base(ribbonTab, withMenu)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            FeatureName = "NS1000.PlayBackWithPhoneWithoutMenu";
            Caption = OILanguageController.GetInstance.UnifiedMessaging.PlayBackWithPhone;
            Image = Properties.Resources.playBackWithPhone_png32;
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override void Play(FileInfo voiceMail)
        {
            // Only the full path is passed; the call manager is reached through the inspector's
            // manager and the add-in, and any exception is caught and logged by the base class's
            // PlayFile.
            WrappedInspector.Manager.ThisAddIn.Controller.CallManager.PlayVoiceMail(voiceMail.FullName);
        }

        protected override void UpdateLanguage()
        {
            Caption = OILanguageController.GetInstance.UnifiedMessaging.PlayBackWithPhone;
            base.UpdateLanguage();
        }
    }
}
