/*
 * Checks the explorer ribbon: the contact menu built from the selection, the park/retrieve button,
 * and the header reader, each test starting its own AddInSession and reading the ribbon callbacks
 * and the server's captured output.
 */
using System.Linq;
using Lorvolin.CA.OutlookIntegration2010.Helper;
using Xunit;

namespace OutlookIntegration2010.Tests
{
    public class ExplorerTests
    {
        [Fact]
        public void ContactMenuDialsTheSelectedContactsNumber()
        {
            using (var session = new AddInSession())
            {
                // A contact with a business and a mobile number enables the button and lists both
                // numbers as labels.
                session.Outlook.Explorer.Select(session.Contact("Anna Meier", "anna@example.com", "0301111", "0172222"));
                Assert.True(session.Ribbon.GetEnabled(session.Control("Common.Contact")));
                string menu = session.Ribbon.GetContent(session.Control("Common.Contact"));
                Assert.Contains("label=\"0301111\"", menu);
                Assert.Contains("label=\"0172222\"", menu);
                session.Dial("0301111");
                // Dialing reaches the server as a "make call" line with the chosen number.
                Assert.Contains("make call 0301111", session.ServerOutput.ToString());
            }
        }

        [Fact]
        public void ParkRetrieveIsSentToThePhoneSystem()
        {
            using (var session = new AddInSession())
            {
                // Park/retrieve needs no selection and is passed straight to the server.
                session.Ribbon.OnAction(session.Control("Call.ParkRetrieve"));
                Assert.Contains("park retrieve", session.ServerOutput.ToString());
            }
        }

        [Fact]
        public void ContactMenuListsSeveralContactsUnderTheirNamesAndTheSendersNumbers()
        {
            using (var session = new AddInSession())
            {
                var anna = session.Contact("Anna Meier", "anna@example.com", "0301111");
                session.Outlook.Explorer.Select(anna, session.Contact("Ben Kurz", "ben@example.com", "0303333"));
                string menu = session.Ribbon.GetContent(session.Control("Common.Contact"));
                // With two contacts selected each number follows its contact's title, so the menu
                // is grouped by contact.
                Assert.True(menu.IndexOf("title=\"Anna Meier\"") < menu.IndexOf("0301111"));
                Assert.True(menu.IndexOf("title=\"Ben Kurz\"") < menu.IndexOf("0303333"));

                session.Outlook.Explorer.Select(session.Mail("X-Mailer: Microsoft Outlook 14.0\r\n"));
                menu = session.Ribbon.GetContent(session.Control("Common.Contact"));
                Assert.Contains("label=\"0301111\"", menu);
                Assert.DoesNotContain("title=", menu);

                // For an NS1000 mail the Caller-ID header supplies the number instead of the
                // sender, so Anna's 0301111 is gone.
                session.Outlook.Explorer.Select(session.Mail(AddInSession.NS1000Headers + "Caller-ID: 0309999\r\n"));
                menu = session.Ribbon.GetContent(session.Control("Common.Contact"));
                Assert.Contains("label=\"0309999\"", menu);
                Assert.DoesNotContain("0301111", menu);
            }
        }

        [Fact]
        public void ContactButtonIsEnabledForOneMailOrAContact()
        {
            using (var session = new AddInSession())
            {
                var mail = session.Mail("X-Mailer: Microsoft Outlook 14.0\r\n");
                var contact = session.Contact("Anna Meier", "anna@example.com", "0301111");
                // Each row holds the expected enabled state, then the items to select: an ordinary
                // mail, an NS1000 mail with a Caller-ID, an NS1000 mail without one, two mails,
                // and a mail with a contact.
                var enabled = new[]
                {
                    new object[] { true, mail },
                    new object[] { true, session.Mail(AddInSession.NS1000Headers + "Caller-ID: 0309999\r\n") },
                    new object[] { false, session.Mail(AddInSession.NS1000Headers) },
                    new object[] { false, mail, session.Mail(null) },
                    new object[] { true, mail, contact },
                };
                foreach (object[] selection in enabled)
                {
                    // Skip(1) drops the expected flag, leaving only the items to select.
                    session.Outlook.Explorer.Select(selection.Skip(1).ToArray());
                    Assert.Equal((bool)selection[0], session.Ribbon.GetEnabled(session.Control("Common.Contact")));
                }
            }
            // With the config flag "1" the button stays disabled even for a contact that has a
            // number.
            using (var session = new AddInSession("1"))
            {
                session.Outlook.Explorer.Select(session.Contact("Anna Meier", "anna@example.com", "0301111"));
                Assert.False(session.Ribbon.GetEnabled(session.Control("Common.Contact")));
            }
        }

        [Fact]
        public void ReadMessageHeaderReturnsTheTrimmedValueOfTheHeadersFirstLine()
        {
            using (var session = new AddInSession())
            {
                // The X-Mailer value has surrounding spaces and a continuation line; the reader
                // returns only the first line, trimmed, so "NS1000 UM".
                var mail = session.Mail("X-Mailer:   NS1000 UM  \r\n continued\r\nCaller-ID: 0309999\r\n");
                Assert.Equal("NS1000 UM", ExtendedMapiHelper.Instance.ReadMessageHeader(mail, "X-Mailer"));
                Assert.Equal("0309999", ExtendedMapiHelper.Instance.ReadMessageHeader(mail, "Caller-ID"));
                // A header that is absent, or a mail with null headers, gives an empty string
                // rather than null.
                Assert.Equal(string.Empty, ExtendedMapiHelper.Instance.ReadMessageHeader(mail, "Subject"));
                Assert.Equal(string.Empty, ExtendedMapiHelper.Instance.ReadMessageHeader(session.Mail(null), "X-Mailer"));
            }
            using (var session = new AddInSession("1"))
            {
                // With the config flag "1" the reader returns empty even though the header is
                // present.
                Assert.Equal(string.Empty, ExtendedMapiHelper.Instance.ReadMessageHeader(session.Mail("X-Mailer: NS1000\r\n"), "X-Mailer"));
            }
        }
    }
}
