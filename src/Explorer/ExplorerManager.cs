/*
 * Keeps wrappers for the Outlook explorer windows the add-in follows. Initialize wraps only the
 * explorer that is active at start-up, if there is one. A wrapper removes itself through Remove
 * when it deinitializes, whether on Outlook's Close event or from Deinitialize here. Find maps an
 * Outlook explorer object back to its wrapper, and SetRibbonInstance passes the loaded ribbon to
 * each wrapper's tab.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.Explorer
{
    /// <summary>
    /// Wraps Outlook's explorer windows.
    /// </summary>
    public class ExplorerManager
    {
        /// <summary>
        /// Entries are added by Initialize and taken out only through Remove, which
        /// WrappedExplorer.Deinitialize calls.
        /// </summary>
        private readonly List<WrappedExplorer> wrappedExplorers = new List<WrappedExplorer>();

        public ExplorerManager(ThisAddIn thisAddIn)
        {
            ThisAddIn = thisAddIn;
        }

        public ThisAddIn ThisAddIn { get; private set; }

        public void Initialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            Microsoft.Office.Interop.Outlook.Explorer explorer = ThisAddIn.Application.ActiveExplorer();
            // With no active explorer at start-up, nothing is wrapped and the list stays empty.
            if (explorer != null)
            {
                wrappedExplorers.Add(new WrappedExplorer(this, explorer));
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Iterates over a copy, because each wrapper's Deinitialize calls Remove on this list
            // while the loop runs.
            foreach (WrappedExplorer wrappedExplorer in wrappedExplorers.ToList())
            {
                wrappedExplorer.Deinitialize();
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns the wrapper of the explorer, or null.
        /// </summary>
        public WrappedExplorer Find(object explorer)
        {
            // Compares by reference, so only the same explorer object matches. No match gives
            // null.
            return wrappedExplorers.FirstOrDefault(wrappedExplorer => wrappedExplorer.Explorer == explorer);
        }

        public void SetRibbonInstance(IRibbonUI ribbonUI)
        {
            foreach (WrappedExplorer wrappedExplorer in wrappedExplorers)
            {
                // A tab created before the ribbon loaded got a null ribbon and receives the real
                // one here.
                wrappedExplorer.RibbonTab.SetRibbonInstance(ribbonUI);
            }
        }

        internal void Remove(WrappedExplorer wrappedExplorer)
        {
            wrappedExplorers.Remove(wrappedExplorer);
        }
    }
}
