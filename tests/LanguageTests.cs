/*
 * Checks that a language report from the server relabels explorer and inspector controls and
 * replaces the shown presence pane with a new one that keeps its visibility, dock position and
 * width.
 */
using Microsoft.Office.Core;
using Xunit;

namespace OutlookIntegration2010.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void LanguageChangeTranslatesCaptionsAndRebuildsTheShownPane()
        {
            using (var session = new AddInSession())
            {
                // The pane is shown and moved to left, 320 wide, first, so the rebuilt pane has
                // non-default values to carry over.
                session.Ribbon.OnToggleAction(session.Control("Presence.Panel"), true);
                session.Pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionLeft;
                session.Pane.Width = 320;
                var inspector = session.Outlook.Open(session.Mail(AddInSession.NS1000Headers, "msg1.wav"));
                var oldPane = session.Pane;

                session.Server.ReportLanguage("German");
                Assert.Equal("Kontakt", session.Ribbon.GetLabel(session.Control("Common.Contact")));
                Assert.Equal("Präsenz ausblenden", session.Ribbon.GetLabel(session.Control("Presence.Panel")));
                Assert.Equal("Am Telefon abspielen", session.Ribbon.GetLabel(session.Control("PlayBackWithPhoneWithoutMenu", inspector)));
                // A different pane object shows that it was rebuilt rather than just retitled.
                Assert.NotSame(oldPane, session.Pane);
                Assert.Equal("Präsenz", session.Pane.Title);
                Assert.True(session.Pane.Visible);
                Assert.Equal(MsoCTPDockPosition.msoCTPDockPositionLeft, session.Pane.DockPosition);
                Assert.Equal(320, session.Pane.Width);

                // Switching back to English retranslates again, and the pane stays shown.
                session.Server.ReportLanguage("English");
                Assert.Equal("Park Retrieve", session.Ribbon.GetLabel(session.Control("Call.ParkRetrieve")));
                Assert.Equal("Presence", session.Pane.Title);
                Assert.True(session.Pane.Visible);
            }
        }
    }
}
