using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// A combo box of the voice-mail files; plays the chosen one with the system's player.
    /// </summary>
    public class PlayBackWithPCWithMenuRibbonItem : PlayBackWithPCWithoutMenuRibbonItem
    {
        public PlayBackWithPCWithMenuRibbonItem(AbstractInspectorRibbonTab ribbonTab) : base(ribbonTab, true)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            FeatureName = "NS1000.PlayBackWithPCWithMenu";
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
    }
}
