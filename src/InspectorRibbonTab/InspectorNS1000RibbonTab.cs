/*
 * Builds the inspector's unified-messaging tab for one open item. The constructor reads the item's
 * X-Mailer header to decide whether the tab should show. It then asks the attachment manager for
 * the message type and collects voicemail and fax attachment files by type. Finally it registers
 * the tab's ribbon items and invalidates the ribbon. Each item receives the tab itself, and the
 * public FilePathCollection and MessageType expose what the constructor gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Core;
using Lorvolin.LoggerIF;
using Lorvolin.CA.OutlookIntegration2010.Inspector;
using Lorvolin.CA.OutlookIntegration2010.GetConfigParameters;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems;
using Lorvolin.CA.OutlookIntegration2010.InspectorRibbonItems.NS1000RibbonItems;
using Lorvolin.CA.OutlookIntegrationCommon.Features.NS1000;

namespace Lorvolin.CA.OutlookIntegration2010.InspectorRibbonTab
{
    public class InspectorNS1000RibbonTab : AbstractInspectorRibbonTab
    {
        /// <summary>
        /// Set only in the constructor, and only when the open item is a MailItem whose X-Mailer
        /// value contains "NS1000"; otherwise it stays false. IsNS1000Visible returns it.
        /// </summary>
        private bool isNS1000;

        /// <summary>
        /// Null if the constructor got no inspector or threw before the dictionary was created.
        /// Otherwise it holds at most one VoiceMail entry and one Fax entry.
        /// </summary>
        public Dictionary<FileType, List<FileInfo>> FilePathCollection
        {
            get { return filePathCollection; }
        }

        public MessageType MessageType { get; set; }

        private Dictionary<FileType, List<FileInfo>> filePathCollection;

        public InspectorNS1000RibbonTab(WrappedInspector wrappedInspector, IRibbonUI ribbon)
            : base(wrappedInspector, ribbon)
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            try
            {
                if (wrappedInspector != null)
                {
                    Name = "Unified Messaging";

                    var message = wrappedInspector.Inspector.CurrentItem as MailItem;
                    if (message != null)
                    {
                        var value = Helper.ExtendedMapiHelper.Instance.ReadMessageHeader(message, "X-Mailer");
                        if (!string.IsNullOrEmpty(value))
                        {
                            if (value.Contains("NS1000"))
                            {
                                this.isNS1000 = true;
                            }
                        }
                    }
                    message = null;

                    // GetMessageType is called for whatever the current item is, not only for the
                    // MailItem tested above.
                    this.MessageType = wrappedInspector.Manager.ThisAddIn.EmailManager.AttachmentManager.GetMessageType(wrappedInspector.Inspector.CurrentItem);

                    filePathCollection = new Dictionary<FileType, List<FileInfo>>();
                    // VoiceMailWithFax and VoiceMailAndPrintReceiptFax match both this block and the
                    // next, so such a message gets both a VoiceMail entry and a Fax entry.
                    if (this.MessageType == MessageType.VoiceMailOnly ||
                        this.MessageType == MessageType.VoiceMailWithFax ||
                        this.MessageType == MessageType.VoiceMailAndPrintReceiptFax)
                    {
                        filePathCollection[FileType.VoiceMail] = wrappedInspector.Manager.ThisAddIn.EmailManager.AttachmentManager.GetAttachedSoundPath(
                            wrappedInspector.Inspector.CurrentItem);
                    }
                    if (this.MessageType == MessageType.FaxOnly ||
                        this.MessageType == MessageType.VoiceMailWithFax ||
                        this.MessageType == MessageType.VoiceMailAndPrintReceiptFax)
                    {
                        filePathCollection[FileType.Fax] = wrappedInspector.Manager.ThisAddIn.EmailManager.AttachmentManager.GetAttachedFaxPath(
                            wrappedInspector.Inspector.CurrentItem);
                    }

                    // Clearing first leaves the tab with just the seven items added below, each
                    // under the key shown.
                    RibbonItemCollection.Clear();
                    RibbonItemCollection.Add("Contact", new InspectorContactRibbonNS1000Item(this));
                    RibbonItemCollection.Add("ViewFax", new ViewFaxRibbonItem(this));
                    RibbonItemCollection.Add("PlayBackWithPhoneWithMenu", new PlayBackWithPhoneWithMenuRibbonItem(this));
                    RibbonItemCollection.Add("PlayBackWithPCWithMenu", new PlayBackWithPCWithMenuRibbonItem(this));
                    RibbonItemCollection.Add("PlayBackWithPhoneWithoutMenu", new PlayBackWithPhoneWithoutMenuRibbonItem(this));
                    RibbonItemCollection.Add("PlayBackWithPCWithoutMenu", new PlayBackWithPCWithoutMenuRibbonItem(this));
                    RibbonItemCollection.Add("Settings", new SettingsRibbonItem(this));

                    this.Invalidate();
                }
            }
            catch (System.Exception e)
            {
                // Any exception is logged and swallowed, so a failure partway through leaves the
                // tab with whatever had been set up before it.
                ErrorLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), e.Message);
            }

            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        public bool IsNS1000Visible()
        {
            DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
            return this.isNS1000;
        }
    }
}
