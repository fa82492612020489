using System.Collections.Generic;
using System.Xml.Linq;

namespace Lorvolin.CA.OutlookIntegrationCommon.RibbonContact
{
    /// <summary>
    /// The contact menu's entries: the phone numbers of one or more contacts. Each entry dials
    /// its number through the ribbon's OnContactMenuAction.
    /// </summary>
    public class RibbonContactMenu
    {
        private static readonly XNamespace CustomUI = "http://schemas.microsoft.com/office/2009/07/customui";
        private readonly List<KeyValuePair<string, List<string>>> contacts = new List<KeyValuePair<string, List<string>>>();

        public void AddContact(string name, List<string> phoneNumbers)
        {
            contacts.Add(new KeyValuePair<string, List<string>>(name, phoneNumbers));
        }

        /// <summary>
        /// Returns the menu XML of a mail's numbers; x and y are not used by the ribbon.
        /// </summary>
        public object ShowEmailContextMenu(int x, int y)
        {
            return GetMenuXml(false);
        }

        /// <summary>
        /// Returns the menu XML of the contacts' numbers, each contact's under its name when
        /// several contacts may be listed.
        /// </summary>
        public object ShowContactContextMenu(int x, int y, bool isMultipleContacts)
        {
            return GetMenuXml(isMultipleContacts);
        }

        private string GetMenuXml(bool withNames)
        {
            var menu = new XElement(CustomUI + "menu");
            int entry = 0;
            for (int contact = 0; contact < contacts.Count; contact++)
            {
                if (withNames)
                {
                    menu.Add(new XElement(CustomUI + "menuSeparator", new XAttribute("id", "ContactName" + contact), new XAttribute("title", contacts[contact].Key ?? string.Empty)));
                }
                foreach (string phoneNumber in contacts[contact].Value)
                {
                    menu.Add(new XElement(CustomUI + "button",
                        new XAttribute("id", "ContactNumber" + entry++),
                        new XAttribute("label", phoneNumber),
                        new XAttribute("tag", phoneNumber),
                        new XAttribute("onAction", "OnContactMenuAction")));
                }
            }
            return menu.ToString(SaveOptions.DisableFormatting);
        }
    }
}
