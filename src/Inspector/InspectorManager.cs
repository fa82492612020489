/*
 * Tracks one WrappedInspector per Outlook inspector window. Initialize subscribes to NewInspector,
 * which creates a wrapper for each window; a wrapper removes itself through Remove when it
 * deinitializes. Deinitialize unsubscribes and tears down every remaining wrapper, and
 * SetRibbonInstance hands a later-loaded ribbon to the tabs that already exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.Inspector
{
    /// <summary>
    /// Wraps each inspector window that Outlook opens.
    /// </summary>
    public class InspectorManager
    {
        private readonly List<WrappedInspector> wrappedInspectors = new List<WrappedInspector>();
        /// <summary>
        /// Held in a field so the collection whose event is subscribed stays referenced;
        /// Deinitialize uses it, so Initialize must run first.
        /// </summary>
        private Inspectors inspectors;

        public InspectorManager(ThisAddIn thisAddIn)
        {
            ThisAddIn = thisAddIn;
        }

        public ThisAddIn ThisAddIn { get; private set; }

        public void Initialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            inspectors = ThisAddIn.Application.Inspectors;
            inspectors.NewInspector += Inspectors_NewInspector;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            inspectors.NewInspector -= Inspectors_NewInspector;
            // Iterates a copy because each wrapper's Deinitialize calls Remove on this list, which
            // would otherwise break the enumeration.
            foreach (WrappedInspector wrappedInspector in wrappedInspectors.ToList())
            {
                wrappedInspector.Deinitialize();
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns the wrapper of the inspector, or null.
        /// </summary>
        public WrappedInspector Find(object inspector)
        {
            // Compares by reference, so only the same inspector object matches.
            return wrappedInspectors.FirstOrDefault(wrappedInspector => wrappedInspector.Inspector == inspector);
        }

        public void SetRibbonInstance(IRibbonUI ribbonUI)
        {
            // Wrappers created before the ribbon was loaded were given a null ribbon, so this
            // brings their tabs up to date.
            foreach (WrappedInspector wrappedInspector in wrappedInspectors)
            {
                wrappedInspector.RibbonTab.SetRibbonInstance(ribbonUI);
            }
        }

        internal void Remove(WrappedInspector wrappedInspector)
        {
            wrappedInspectors.Remove(wrappedInspector);
        }

        private void Inspectors_NewInspector(Microsoft.Office.Interop.Outlook.Inspector inspector)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            wrappedInspectors.Add(new WrappedInspector(this, inspector));
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
    }
}
