/*
 * Checks the unified messaging group in mail inspectors: it is shown only for NS1000 mails,
 * voice-mail attachments get single buttons or menus depending on how many there are, fax
 * attachments show View Fax, and the attachment manager classifies a message by its attachments'
 * extensions.
 */
using System.IO;
using System.Linq;
using Lorvolin.CA.OutlookIntegrationCommon.Features.NS1000;
using Xunit;

namespace OutlookIntegration2010.Tests
{
    public class NS1000Tests
    {
        [Fact]
        public void UnifiedMessagingGroupIsShownForNS1000MailOnly()
        {
            using (var session = new AddInSession())
            {
                // An NS1000 mail shows the group, a mail from another mailer hides it, and so does
                // a contact.
                Assert.True(session.Ribbon.IsNS1000Visible(session.Control("NS1000Group", session.Outlook.Open(session.Mail(AddInSession.NS1000Headers)))));
                Assert.False(session.Ribbon.IsNS1000Visible(session.Control("NS1000Group", session.Outlook.Open(session.Mail("X-Mailer: Outlook\r\n")))));
                Assert.False(session.Ribbon.IsNS1000Visible(session.Control("NS1000Group", session.Outlook.Open(session.Contact("Anna", "a@b", "1")))));
            }
        }

        [Fact]
        public void OneVoiceMailIsPlayedOnThePhoneByButton()
        {
            using (var session = new AddInSession())
            {
                // One .wav attachment gives the two WithoutMenu buttons and no menus or View Fax.
                var inspector = session.Outlook.Open(session.Mail(AddInSession.NS1000Headers, "msg1.wav"));
                Assert.True(session.Ribbon.GetVisible(session.Control("PlayBackWithPhoneWithoutMenu", inspector)));
                Assert.True(session.Ribbon.GetVisible(session.Control("PlayBackWithPCWithoutMenu", inspector)));
                Assert.False(session.Ribbon.GetVisible(session.Control("PlayBackWithPhoneWithMenu", inspector)));
                Assert.False(session.Ribbon.GetVisible(session.Control("PlayBackWithPCWithMenu", inspector)));
                Assert.False(session.Ribbon.GetVisible(session.Control("ViewFax", inspector)));

                session.Ribbon.OnAction(session.Control("PlayBackWithPhoneWithoutMenu", inspector));
                // Splits the server line on spaces and takes the single word ending in msg1.wav as
                // the played path; its content "msg1.wav" shows the add-in passed a file holding
                // that attachment.
                string path = session.ServerOutput.ToString().Split(' ').Single(word => word.EndsWith("msg1.wav"));
                Assert.Equal("msg1.wav", File.ReadAllText(path));
            }
        }

        [Fact]
        public void SeveralVoiceMailsAreListedAndTheChosenOneIsPlayed()
        {
            using (var session = new AddInSession())
            {
                // Two .wav files and one .tif give menus with two entries; index 1 being msg2.wav
                // shows the attachments keep their order, and the .tif brings View Fax.
                var inspector = session.Outlook.Open(session.Mail(AddInSession.NS1000Headers, "msg1.wav", "msg2.wav", "fax1.tif"));
                foreach (string tag in new[] { "PlayBackWithPhoneWithMenu", "PlayBackWithPCWithMenu" })
                {
                    Assert.True(session.Ribbon.GetVisible(session.Control(tag, inspector)));
                    Assert.Equal(2, session.Ribbon.GetItemCount(session.Control(tag, inspector)));
                    Assert.Equal("msg2.wav", session.Ribbon.GetItemLabel(session.Control(tag, inspector), 1));
                }
                Assert.False(session.Ribbon.GetVisible(session.Control("PlayBackWithPhoneWithoutMenu", inspector)));
                Assert.False(session.Ribbon.GetVisible(session.Control("PlayBackWithPCWithoutMenu", inspector)));
                Assert.True(session.Ribbon.GetVisible(session.Control("ViewFax", inspector)));
                // Choosing a menu entry by its label plays only that attachment, so msg1.wav never
                // reaches the server.
                session.Ribbon.OnChange(session.Control("PlayBackWithPhoneWithMenu", inspector), "msg2.wav");
                Assert.Contains("msg2.wav on the user's phone", session.ServerOutput.ToString());
                Assert.DoesNotContain("msg1.wav", session.ServerOutput.ToString());
            }
        }

        [Fact]
        public void FaxMailShowsViewFaxAndNoPlayback()
        {
            using (var session = new AddInSession())
            {
                // The upper-case .TIFF extension is still taken as a fax.
                var inspector = session.Outlook.Open(session.Mail(AddInSession.NS1000Headers, "fax1.TIFF"));
                Assert.True(session.Ribbon.GetVisible(session.Control("ViewFax", inspector)));
                Assert.Equal("View Fax", session.Ribbon.GetLabel(session.Control("ViewFax", inspector)));
                Assert.True(new[] { "PlayBackWithPhoneWithoutMenu", "PlayBackWithPCWithoutMenu", "PlayBackWithPhoneWithMenu", "PlayBackWithPCWithMenu" }
                    .All(tag => !session.Ribbon.GetVisible(session.Control(tag, inspector))));
                Assert.Equal(0, session.Ribbon.GetItemCount(session.Control("PlayBackWithPCWithMenu", inspector)));
                // The inspector's file collection is keyed by FileType and here holds only the Fax
                // key.
                Assert.Equal(FileType.Fax, session.AddIn.InspectorManager.Find(inspector).RibbonTab.FilePathCollection.Keys.Single());
            }
        }

        [Fact]
        public void SettingsAreShownByThePhoneSystem()
        {
            using (var session = new AddInSession())
            {
                session.Ribbon.OnAction(session.Control("Settings", session.Outlook.Open(session.Mail(AddInSession.NS1000Headers))));
                // The Settings button is passed to the server as "show settings".
                Assert.Contains("show settings", session.ServerOutput.ToString());
            }
        }

        [Fact]
        public void MessageTypeFollowsTheAttachmentsKinds()
        {
            using (var session = new AddInSession())
            {
                var attachmentManager = session.AddIn.EmailManager.AttachmentManager;
                // Extension matching ignores case and skips other kinds: .WAV with .txt is voice
                // mail only, .wav with .tiff is both, .mp3 alone and a contact are Other.
                Assert.Equal(MessageType.VoiceMailOnly, attachmentManager.GetMessageType(session.Mail(null, "a.WAV", "b.txt")));
                Assert.Equal(MessageType.FaxOnly, attachmentManager.GetMessageType(session.Mail(null, "a.tif")));
                Assert.Equal(MessageType.VoiceMailWithFax, attachmentManager.GetMessageType(session.Mail(null, "a.wav", "b.tiff")));
                Assert.Equal(MessageType.Other, attachmentManager.GetMessageType(session.Mail(null, "a.mp3")));
                Assert.Equal(MessageType.Other, attachmentManager.GetMessageType(session.Contact("Anna", "a@b", "1")));
            }
        }
    }
}
