// Stand-in for the Outlook 2010 primary interop assembly (host program): the type names that the
// add-in uses, with only the members that it calls. OutlookApplication.cs holds the in-memory
// Outlook that implements them.
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        NameSpace GetNamespace(string Type);
        Explorer ActiveExplorer();
        Inspectors Inspectors { get; }
    }

    public interface Application : _Application
    {
    }

    /// <summary>
    /// Outlook's enum has many more default folders; this stub keeps only the contacts folder, with
    /// Outlook's value.
    /// </summary>
    public enum OlDefaultFolders
    {
        olFolderContacts = 10
    }

    public interface NameSpace
    {
        Recipient CreateRecipient(string RecipientName);
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }

    public interface MAPIFolder
    {
        Items Items { get; }
    }

    public interface Items : IEnumerable
    {
        int Count { get; }
    }

    public interface Recipient
    {
        AddressEntry AddressEntry { get; }
        bool Resolve();
    }

    public enum OlAddressEntryUserType
    {
        olExchangeUserAddressEntry = 0,
        olExchangeDistributionListAddressEntry = 1,
        olSmtpAddressEntry = 30
    }

    /// <summary>
    /// Outlook's AddressEntry also declares GetExchangeUser and GetExchangeDistributionList; here
    /// those methods exist only on the ExchangeAddressEntry class.
    /// </summary>
    public interface AddressEntry
    {
        OlAddressEntryUserType AddressEntryUserType { get; }
    }

    public interface PropertyAccessor
    {
        object GetProperty(string SchemaName);
    }

    public interface Attachment
    {
        string FileName { get; }
        void SaveAsFile(string Path);
    }

    public interface Attachments : IEnumerable
    {
        int Count { get; }
    }

    public interface _MailItem
    {
        string SenderEmailAddress { get; }
        string SenderEmailType { get; }
        PropertyAccessor PropertyAccessor { get; }
        Attachments Attachments { get; }
    }

    public interface MailItem : _MailItem
    {
    }

    public interface ContactItem
    {
        string FullName { get; }
        string Email1Address { get; }
        string Email2Address { get; }
        string Email3Address { get; }
        string BusinessTelephoneNumber { get; }
        string HomeTelephoneNumber { get; }
        string MobileTelephoneNumber { get; }
    }

    public interface Selection : IEnumerable
    {
        int Count { get; }
        object this[object Index] { get; }
    }

    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();

    public delegate void ExplorerEvents_10_CloseEventHandler();

    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        event ExplorerEvents_10_CloseEventHandler Close;
    }

    public interface _Explorer
    {
        string Caption { get; }
        int Height { get; }
        int Width { get; }
        Selection Selection { get; }
    }

    public interface Explorer : _Explorer, ExplorerEvents_10_Event
    {
    }

    public delegate void InspectorEvents_10_CloseEventHandler();

    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_CloseEventHandler Close;
    }

    public interface _Inspector
    {
        object CurrentItem { get; }
    }

    public interface Inspector : _Inspector, InspectorEvents_10_Event
    {
    }

    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    /// <summary>
    /// Outlook's Inspectors collection also has Count, Item and Add; this stub offers only the
    /// NewInspector event.
    /// </summary>
    public interface Inspectors
    {
        event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }
}
