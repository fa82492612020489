// Stand-in for Outlook itself (host program): a plain in-memory Outlook with one explorer, the
// items and Exchange users that the example host or a test adds, and the inspectors it opens.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public class OutlookApplication : Application, NameSpace, Inspectors
    {
        private readonly Dictionary<string, string> exchangeDirectory = new Dictionary<string, string>();

        public OutlookApplication()
        {
            Explorer = new OutlookExplorer();
            Contacts = new OutlookFolder();
        }

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public OutlookExplorer Explorer { get; private set; }

        public OutlookFolder Contacts { get; private set; }

        public Inspectors Inspectors
        {
            get { return this; }
        }

        /// <summary>
        /// Type is ignored and the application itself comes back, while Outlook supports only
        /// "MAPI" here.
        /// </summary>
        public NameSpace GetNamespace(string Type)
        {
            return this;
        }

        public Explorer ActiveExplorer()
        {
            return Explorer;
        }

        /// <summary>
        /// FolderType is ignored, so every request gets the contacts folder, whereas Outlook
        /// returns the folder asked for.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return Contacts;
        }

        /// <summary>
        /// Only names added through AddExchangeUser resolve. Any other name, a plain SMTP address
        /// included, gives a recipient whose Resolve returns false, whereas Outlook also resolves
        /// SMTP addresses and address-book names.
        /// </summary>
        public Recipient CreateRecipient(string RecipientName)
        {
            string smtpAddress;
            exchangeDirectory.TryGetValue(RecipientName ?? string.Empty, out smtpAddress);
            return new OutlookRecipient(smtpAddress);
        }

        /// <summary>
        /// Adds an Exchange user whose Exchange (EX) address resolves to the SMTP address.
        /// </summary>
        public void AddExchangeUser(string exchangeAddress, string smtpAddress)
        {
            exchangeDirectory[exchangeAddress] = smtpAddress;
        }

        /// <summary>
        /// Opens the item in a new inspector window.
        /// </summary>
        public OutlookInspector Open(object item)
        {
            var inspector = new OutlookInspector(item);
            if (NewInspector != null)
            {
                NewInspector(inspector);
            }
            return inspector;
        }
    }

    public class OutlookFolder : MAPIFolder, Items
    {
        private readonly List<object> items = new List<object>();

        public Items Items
        {
            get { return this; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public void Add(object item)
        {
            items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class OutlookRecipient : Recipient
    {
        private readonly string smtpAddress;

        public OutlookRecipient(string smtpAddress)
        {
            this.smtpAddress = smtpAddress;
        }

        public AddressEntry AddressEntry { get; private set; }

        public bool Resolve()
        {
            AddressEntry = smtpAddress == null ? null : new ExchangeAddressEntry(smtpAddress);
            return AddressEntry != null;
        }
    }

    /// <summary>
    /// An Exchange user's entry; the add-in reaches its two methods by reflection, as on COM.
    /// </summary>
    public class ExchangeAddressEntry : AddressEntry
    {
        private readonly string smtpAddress;

        public ExchangeAddressEntry(string smtpAddress)
        {
            this.smtpAddress = smtpAddress;
        }

        public OlAddressEntryUserType AddressEntryUserType
        {
            get { return OlAddressEntryUserType.olExchangeUserAddressEntry; }
        }

        public ExchangeUser GetExchangeUser()
        {
            return new ExchangeUser(smtpAddress);
        }

        public object GetExchangeDistributionList()
        {
            return null;
        }
    }

    public class ExchangeUser
    {
        public ExchangeUser(string primarySmtpAddress)
        {
            PrimarySmtpAddress = primarySmtpAddress;
        }

        public string PrimarySmtpAddress { get; private set; }
    }

    public class OutlookMailItem : MailItem, PropertyAccessor, Attachments
    {
        public const string TransportHeadersProperty = "http://schemas.microsoft.com/mapi/proptag/0x007D001E";

        private readonly string transportHeaders;
        private readonly List<Attachment> attachments;

        public OutlookMailItem(string senderEmailAddress, string senderEmailType, string transportHeaders, IEnumerable<string> attachmentFiles)
        {
            SenderEmailAddress = senderEmailAddress;
            SenderEmailType = senderEmailType;
            this.transportHeaders = transportHeaders;
            attachments = attachmentFiles.Select(file => (Attachment)new OutlookAttachment(file)).ToList();
        }

        public string SenderEmailAddress { get; private set; }

        public string SenderEmailType { get; private set; }

        public PropertyAccessor PropertyAccessor
        {
            get { return this; }
        }

        public Attachments Attachments
        {
            get { return this; }
        }

        public int Count
        {
            get { return attachments.Count; }
        }

        /// <summary>
        /// Any other schema name gives null here, while Outlook's PropertyAccessor raises an error
        /// for a property the item lacks.
        /// </summary>
        public object GetProperty(string SchemaName)
        {
            return SchemaName == TransportHeadersProperty ? transportHeaders : null;
        }

        public IEnumerator GetEnumerator()
        {
            return attachments.GetEnumerator();
        }
    }

    public class OutlookAttachment : Attachment
    {
        private readonly string sourceFile;

        public OutlookAttachment(string sourceFile)
        {
            this.sourceFile = sourceFile;
        }

        public string FileName
        {
            get { return System.IO.Path.GetFileName(sourceFile); }
        }

        public void SaveAsFile(string Path)
        {
            File.Copy(sourceFile, Path, true);
        }
    }

    public class OutlookContactItem : ContactItem
    {
        public string FullName { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
    }

    public class OutlookSelection : Selection
    {
        private readonly List<object> items;

        public OutlookSelection(IEnumerable<object> items)
        {
            this.items = items.ToList();
        }

        public int Count
        {
            get { return items.Count; }
        }

        public object this[object Index]
        {
            get { return items[(int)Index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class OutlookExplorer : Explorer
    {
        private object[] selected = new object[0];

        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_CloseEventHandler Close;

        /// <summary>
        /// Caption, Height and Width are fixed in this stub, while Outlook reports the window's
        /// actual title and size.
        /// </summary>
        public string Caption
        {
            get { return "Inbox - Microsoft Outlook"; }
        }

        public int Height
        {
            get { return 800; }
        }

        public int Width
        {
            get { return 1280; }
        }

        public Selection Selection
        {
            get { return new OutlookSelection(selected); }
        }

        public void Select(params object[] items)
        {
            selected = items;
            if (SelectionChange != null)
            {
                SelectionChange();
            }
        }

        public void CloseWindow()
        {
            if (Close != null)
            {
                Close();
            }
        }
    }

    public class OutlookInspector : Inspector
    {
        public OutlookInspector(object item)
        {
            CurrentItem = item;
        }

        public event InspectorEvents_10_CloseEventHandler Close;

        public object CurrentItem { get; private set; }

        public void CloseWindow()
        {
            if (Close != null)
            {
                Close();
            }
        }
    }
}
