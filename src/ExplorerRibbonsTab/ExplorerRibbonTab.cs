/*
 * Builds the explorer window's ribbon tab: the base class is given the wrapped explorer and the
 * ribbon interface, then the constructor registers the Contact, Park retrieve and Presence items,
 * each created with this tab as its owner.
 */
using System.Reflection;
using Microsoft.Office.Core;
using Lorvolin.CA.OutlookIntegration2010.Explorer;
using Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonItems;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonsTab
{
    /// <summary>
    /// The explorer's tab: Contact, Park retrieve and the Presence panel toggle.
    /// </summary>
    public class ExplorerRibbonTab : AbstractExplorerRibbonTab
    {
        public ExplorerRibbonTab(WrappedExplorer wrappedExplorer, IRibbonUI ribbon)
            : base(wrappedExplorer, ribbon)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            AddRibbonItem(new ContactRibbonItem(this));
            AddRibbonItem(new ParkRetrieveRibbonItem(this));
            AddRibbonItem(new PresenceRibbonItem(this));
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
    }
}
