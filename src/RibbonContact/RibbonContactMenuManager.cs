/*
 * Builds a fresh RibbonContactMenu for an Outlook item on each PopulateContactMenu call, and
 * GetContactMenu then returns that menu. A contact item contributes its full name and its
 * non-empty business, mobile and home numbers. A mail contributes its Caller-ID message header as
 * both name and number when the header is present. Otherwise the sender address is converted to
 * SMTP, and the first contact in the default Contacts folder with a matching e-mail address,
 * compared case-insensitively, is added. Lookup failures are logged and leave the menu without
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Lorvolin.CA.OutlookIntegration2010.AddIn;
using Lorvolin.CA.OutlookIntegration2010.Helper;
using Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegrationCommon.RibbonContact
{
    /// <summary>
    /// Builds the contact menu of Outlook items: a contact's phone numbers; for a mail, its
    /// Caller-ID header, else the numbers of the contact whose e-mail address is the sender's.
    /// </summary>
    public class RibbonContactMenuManager
    {
        private readonly _Application application;
        /// <summary>
        /// The menu is replaced rather than cleared, so a menu returned earlier keeps its own
        /// entries.
        /// </summary>
        private RibbonContactMenu contactMenu = new RibbonContactMenu();

        public RibbonContactMenuManager(_Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Returns a new menu for the item.
        /// </summary>
        public object PopulateContactMenu(object item)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            // Starting from a new menu stops the previous item's entries from appearing again.
            ClearListItems();
            var mailItem = item as MailItem;
            if (mailItem != null)
            {
                PopulateContactMenuForMail(mailItem);
            }
            else
            {
                // Items that are neither a mail nor a contact end up here and add nothing.
                PopulateContactMenuForContacts(item);
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
            return contactMenu;
        }

        public void ClearListItems()
        {
            contactMenu = new RibbonContactMenu();
        }

        /// <summary>
        /// Adds the item's numbers when it is a contact.
        /// </summary>
        public void PopulateContactMenuForContacts(object item)
        {
            var contactItem = item as ContactItem;
            if (contactItem != null)
            {
                var phoneNumbers = new List<string> { contactItem.BusinessTelephoneNumber, contactItem.MobileTelephoneNumber, contactItem.HomeTelephoneNumber };
                // Numbers keep the order business, mobile, home, and null or empty ones are
                // dropped. A contact with no numbers is still added, with an empty list.
                contactMenu.AddContact(contactItem.FullName, phoneNumbers.Where(phoneNumber => !string.IsNullOrEmpty(phoneNumber)).ToList());
            }
        }

        public object GetContactMenu()
        {
            return contactMenu;
        }

        private void PopulateContactMenuForMail(MailItem mailItem)
        {
            DebugLog.Instance.Enter(MethodBase.GetCurrentMethod());
            string callerId = ExtendedMapiHelper.Instance.ReadMessageHeader(mailItem, "Caller-ID");
            if (!string.IsNullOrEmpty(callerId))
            {
                // The header value serves as both the entry's name and its only number.
                contactMenu.AddContact(callerId, new List<string> { callerId });
            }
            else
            {
                try
                {
                    // The sender address is converted using its address type so that it can be
                    // compared with the addresses stored on contacts.
                    string smtpAddress = ExchangeServerWrapper.Instance.ConvertToSMTP(application, mailItem.SenderEmailType, mailItem.SenderEmailAddress);
                    Items contacts = application.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts).Items;
                    // OfType skips folder entries that are not ContactItem. FirstOrDefault yields
                    // null when no contact matches, and PopulateContactMenuForContacts then adds
                    // nothing.
                    ContactItem sender = contacts.OfType<ContactItem>().FirstOrDefault(
                        contact => new[] { contact.Email1Address, contact.Email2Address, contact.Email3Address }.Any(
                            address => string.Equals(address, smtpAddress, StringComparison.OrdinalIgnoreCase)));
                    PopulateContactMenuForContacts(sender);
                }
                catch (System.Exception e)
                {
                    ErrorLog.Instance.Error(MethodBase.GetCurrentMethod(), e.Message, e);
                }
            }
            DebugLog.Instance.Exit(MethodBase.GetCurrentMethod());
        }
    }
}
