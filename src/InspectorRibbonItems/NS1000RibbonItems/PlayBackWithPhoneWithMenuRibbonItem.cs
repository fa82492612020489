using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// A combo box of the voice-mail files; plays the chosen one through the phone system on the user's phone.
    /// </summary>
    public class PlayBackWithPhoneWithMenuRibbonItem : PlayBackWithPhoneWithoutMenuRibbonItem
    {
        public PlayBackWithPhoneWithMenuRibbonItem(AbstractInspectorRibbonTab ribbonTab) : base(ribbonTab, true)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            FeatureName = "NS1000.PlayBackWithPhoneWithMenu";
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
    }
}
