using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems
{
    /// <summary>
    /// The Contact button of the inspector tab, with its call control.
    /// </summary>
    public class InspectorContactRibbonNS1000Item : InspectorContactRibbonCallControlItem
    {
        public InspectorContactRibbonNS1000Item(AbstractInspectorRibbonTab ribbonTab) : base(ribbonTab)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
    }
}
