/*
 * Shows extension, name and status rows in a WinForms list, kept in step with an
 * IPresencePanelModel. Initialize builds localized column headers, fills the list and marks a
 * pending notification. OnVisibleChanged raises that notification as DataLoadedCompletedEvent the
 * next time the control becomes visible. Model change events refill the list, marshaled onto the
 * UI thread when raised elsewhere, and Deinitialize detaches from the model. Double-clicking the
 * selected row asks the PresencePanelController to call the extension in its first column.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.CA.OutlookIntegrationDataContracts;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.PresencePanel
{
    /// <summary>
    /// The presence panel: the extensions with their names and statuses; a double-click on one
    /// dials it.
    /// </summary>
    public class PresencePanelMainControl : AbstractPresenceUserControl, IPresencePanelView
    {
        private readonly PresencePanelController presencePanelController;
        private readonly IPresencePanelModel presencePanelModel;
        private readonly ListView presenceListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };
        /// <summary>
        /// Set by Initialize and cleared when the event fires, so DataLoadedCompletedEvent is
        /// raised once per Initialize, not on every show.
        /// </summary>
        private bool isDataLoadedPending;

        public PresencePanelMainControl(PresencePanelController presencePanelController, IPresencePanelModel presencePanelModel)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            this.presencePanelController = presencePanelController;
            this.presencePanelModel = presencePanelModel;
            Controls.Add(presenceListView);
            presenceListView.DoubleClick += PresenceListView_DoubleClick;
            presencePanelModel.PresenceListChanged += PresencePanelModel_PresenceListChanged;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public event DataLoadedCompletedEventHandler DataLoadedCompletedEvent;

        public bool IsLanguageChanged { get; set; }

        /// <summary>
        /// Fills the list; DataLoadedCompletedEvent follows when the filled control is shown.
        /// </summary>
        public override void Initialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Clearing first lets Initialize run again without duplicate columns, and the headers
            // take the current language's captions.
            presenceListView.Columns.Clear();
            presenceListView.Columns.Add(OILanguageController.GetInstance.Presence.Extension, 100);
            presenceListView.Columns.Add(OILanguageController.GetInstance.Presence.Name, 200);
            presenceListView.Columns.Add(OILanguageController.GetInstance.Presence.Status, 150);
            FillList();
            // Set only after FillList, so the pending event always follows a filled list.
            isDataLoadedPending = true;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        public void Deinitialize()
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Removing the handler stops the model from refilling this control after it is torn
            // down.
            presencePanelModel.PresenceListChanged -= PresencePanelModel_PresenceListChanged;
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // If the control is already visible when Initialize runs, the event waits until the
            // control next becomes visible.
            if (Visible && isDataLoadedPending)
            {
                isDataLoadedPending = false;
                if (DataLoadedCompletedEvent != null)
                {
                    DataLoadedCompletedEvent(this, EventArgs.Empty);
                }
            }
        }


        private void FillList()
        {
            // BeginUpdate and EndUpdate suppress repainting while every row is replaced.
            presenceListView.BeginUpdate();
            presenceListView.Items.Clear();
            foreach (PresenceInfo presenceInfo in presencePanelModel.PresenceList)
            {
                // The first string becomes the item's Text, which the double-click handler reads
                // as the extension to dial.
                presenceListView.Items.Add(new ListViewItem(new[] { presenceInfo.Extension, presenceInfo.Name, presenceInfo.Status }));
            }
            presenceListView.EndUpdate();
        }

        private void PresencePanelModel_PresenceListChanged(object sender, EventArgs e)
        {
            // The model event may arrive on a non-UI thread. BeginInvoke queues FillList on the
            // control's thread without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(FillList));
                return;
            }
            FillList();
        }

        private void PresenceListView_DoubleClick(object sender, EventArgs e)
        {
            // MultiSelect is false, so at most one row is selected. A double-click on empty space
            // leaves none selected, and nothing is dialed.
            if (presenceListView.SelectedItems.Count == 1)
            {
                presencePanelController.MakeCall(presenceListView.SelectedItems[0].Text);
            }
        }
    }
}
