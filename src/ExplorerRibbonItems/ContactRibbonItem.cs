/*
 * Provides an explorer ribbon button for contact actions whose enabled state and menu depend on
 * the current Outlook selection. CheckEnabled inspects the selection and records in isMailitem
 * whether a single mail item or a contact decided the result. GetContent then rebuilds the menu
 * through PopulateContactMenu and picks the email or contact variant from that flag. The flag is
 * written only by CheckEnabled, so GetContent relies on CheckEnabled having already run for the
 * current selection. Both paths have the add-in's RibbonContactMenuManager build the menu from the
 * selected items.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonsTab;
using Lorvolin.CA.OutlookIntegration2010.GetConfigParameters;
using Lorvolin.CA.OutlookIntegrationCommon.Features;
using Lorvolin.CA.OutlookIntegrationCommon.RibbonContact;
using Lorvolin.LoggerIF;
using Lorvolin.CA.OutlookIntegrationCommon.Language;

namespace Lorvolin.CA.OutlookIntegration2010.ExplorerRibbonItems
{
    public class ContactRibbonItem : AbstractExplorerRibbonItem
    {
        #region Members

        /// <summary>
        /// Set only by CheckEnabled: true when a lone mail item enabled the button, false when a
        /// contact did. It keeps its last value when neither case matched.
        /// </summary>
        private bool isMailitem;
        /// <summary>
        /// Starts as an empty menu and is replaced by PopulateContactMenu whenever the selection
        /// holds one or more items. With no selection, the previous menu is kept.
        /// </summary>
        private RibbonContactMenu ribbonContactMenu = new RibbonContactMenu();

        #endregion Members

        #region Constructor

        public ContactRibbonItem(AbstractExplorerRibbonTab ribbonTab) : base(ribbonTab)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            FeatureName = "Common.Contact";
            Caption = OILanguageController.GetInstance.Call.Contact;
            Image = Properties.Resources.contact_png32;

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
        #endregion Constructor

        #region Override

        public override string GetContent()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            var selection = WrappedExplorer.Explorer.Selection;
            PopulateContactMenu(selection);

            // The branch follows the flag left by the last CheckEnabled, not the selection read
            // just above.
            if (isMailitem)
            {
                DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
                return (string)ribbonContactMenu.ShowEmailContextMenu(0, 0);
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
            return (string)ribbonContactMenu.ShowContactContextMenu(0, 0, true);
        }

        protected override void UpdateLanguage()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            Caption = OILanguageController.GetInstance.Call.Contact;
            base.UpdateLanguage();

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        protected override bool CheckEnabled()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            bool result = false;

            try
            {
                var selection = WrappedExplorer.Explorer.Selection;
                if (selection != null)
                {
                    // Outlook collections are 1-based. A mail item counts only when it is the sole
                    // selection, so with several items any mail items are passed over and the
                    // first ContactItem found enables the button. When the config flag equals "1",
                    // neither branch runs and the result stays false.
                    for (int i = 1; i <= selection.Count; i++)
                    {
                        if (GetConfigParamters.GetOutlookMailControlFlag() != "1")
                        {
                            if (selection[i] is MailItem && selection.Count == 1)
                            {
                                this.isMailitem = true;
                                result = true;
                                var message = (MailItem)selection[i];

                                if (message != null)
                                {
                                    // Example: an X-Mailer value containing "NS1000" with no
                                    // Caller-ID header disables the button, while the same message
                                    // with a Caller-ID value leaves it enabled. ReadMessageHeader
                                    // returns an empty string on any miss, which the IsNullOrEmpty
                                    // checks treat as an absent header.
                                    var value = Helper.ExtendedMapiHelper.Instance.ReadMessageHeader(message, "X-Mailer");
                                    if (!string.IsNullOrEmpty(value) &&
                                        value.Contains("NS1000") && 
                                        string.IsNullOrEmpty(Helper.ExtendedMapiHelper.Instance.ReadMessageHeader(message, "Caller-ID")))
                                    {
                                        result = false;
                                    }
                                }
                                // The loop stops at the single mail item whether or not the header
                                // test disabled the button.
                                break;
                            }
                            if (selection[i] is ContactItem)
                            {
                                this.isMailitem = false;
                                result = true;
                                break;
                            }
                        }
                    }
                }

                // Releases the COM reference taken above. GetContent reads a fresh Selection
                // instead of reusing this one.
                Marshal.ReleaseComObject(selection);
                selection = null;

                DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
                return result;
            }
            catch (System.Exception)
            {
                // An exception returns whatever result had been set before it, so a button already
                // found enabled stays enabled.
                DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
                return result;
            }
        }
        #endregion Override

        #region Private Method

        private void Explorer_SelectionChange()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            UpdateAvailability();
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        private void PopulateContactMenu(Selection selection)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (selection != null)
            {
                // With one item, the manager builds the whole menu from it. With several items,
                // the manager's list is cleared, each item is added in selection order, and the
                // combined menu is fetched. Clearing first makes the list start from this
                // selection.
                if (1 == selection.Count)
                {
                    ribbonContactMenu =
                        WrappedExplorer.Manager.ThisAddIn.RibbonContactMenuManager.PopulateContactMenu(selection[1]) as RibbonContactMenu;
                }
                else if (selection.Count > 1)
                {
                    WrappedExplorer.Manager.ThisAddIn.RibbonContactMenuManager.ClearListItems();
                    for (int i = 1; i <= selection.Count; i++)
                    {
                        WrappedExplorer.Manager.ThisAddIn.RibbonContactMenuManager.PopulateContactMenuForContacts(selection[i]);
                    }
                    ribbonContactMenu = WrappedExplorer.Manager.ThisAddIn.RibbonContactMenuManager.GetContactMenu() as RibbonContactMenu;
                }
            }
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
        #endregion Private Method
    }
}
