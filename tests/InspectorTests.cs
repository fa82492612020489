/*
 * Checks the Contact control on inspector windows: the menu it builds for an opened contact or
 * mail, and how dialing hides and disables it until the server reports that the tracked call is
 * over or the user has logged out.
 */
using Xunit;

namespace OutlookIntegration2010.Tests
{
    public class InspectorTests
    {
        [Fact]
        public void ContactMenuOfAnOpenedContactOrMailListsItsNumbers()
        {
            using (var session = new AddInSession())
            {
                // Open returns the inspector window, which is then passed as the control's
                // context.
                var contact = session.Outlook.Open(session.Contact("Anna Meier", "anna@example.com", "0301111", "0172222"));
                string menu = session.Ribbon.GetContent(session.Control("Contact", contact));
                Assert.Contains("label=\"0172222\"", menu);
                // A single opened contact gives a menu without titles.
                Assert.DoesNotContain("title=", menu);
                var mail = session.Outlook.Open(session.Mail("X-Mailer: Microsoft Outlook 14.0\r\n"));
                Assert.Contains("label=\"0301111\"", session.Ribbon.GetContent(session.Control("Contact", mail)));
            }
            using (var session = new AddInSession("1"))
            {
                var contact = session.Outlook.Open(session.Contact("Anna Meier", "anna@example.com", "0301111"));
                // The config flag "1" empties the inspector's menu completely.
                Assert.Equal(string.Empty, session.Ribbon.GetContent(session.Control("Contact", contact)));
            }
        }

        [Fact]
        public void DialingFromTheInspectorHidesContactUntilTheCallIsIdle()
        {
            using (var session = new AddInSession())
            {
                var inspector = session.Outlook.Open(session.Contact("Anna Meier", "anna@example.com", "0301111"));
                session.Dial("0301111", inspector);
                Assert.Contains("make call 0301111", session.ServerOutput.ToString());
                Assert.False(session.Ribbon.GetVisible(session.Control("Contact", inspector)));
                Assert.False(session.Ribbon.GetEnabled(session.Control("Contact", inspector)));
                // Reporting Idle for the id the server printed for this call brings the control
                // back, both visible and enabled.
                session.Server.ReportCallStatus(session.LastCallId, "Idle", false);
                Assert.True(session.Ribbon.GetVisible(session.Control("Contact", inspector)));
                Assert.True(session.Ribbon.GetEnabled(session.Control("Contact", inspector)));
            }
        }

        [Fact]
        public void CallControlFollowsOnlyTheTrackedCallAndLogOut()
        {
            using (var session = new AddInSession())
            {
                var inspector = session.Outlook.Open(session.Contact("Anna Meier", "anna@example.com", "0301111"));
                var contact = session.Control("Contact", inspector);
                // A call-control request with no call leaves the control visible.
                session.AddIn.InspectorManager.Find(inspector).OnActivateCallControlRequest(null);
                Assert.True(session.Ribbon.GetVisible(contact));

                session.Dial("0301111", inspector);
                string callId = session.LastCallId;
                // An Idle report for an id other than the tracked call does not bring the control
                // back.
                session.Server.ReportCallStatus("other", "Idle", false);
                Assert.False(session.Ribbon.GetVisible(contact));

                int invalidated = session.RibbonUI.InvalidateCount;
                // A Dialing status causes no ribbon invalidation, while Connected does, and the
                // control stays hidden in both cases.
                session.Server.ReportCallStatus(callId, "Dialing", false);
                Assert.Equal(invalidated, session.RibbonUI.InvalidateCount);
                session.Server.ReportCallStatus(callId, "Connected", false);
                Assert.True(session.RibbonUI.InvalidateCount > invalidated);
                Assert.False(session.Ribbon.GetVisible(contact));

                // An Idle report whose third argument is true restores the control even though its
                // id is not the tracked call's.
                session.Server.ReportCallStatus("transferred", "Idle", true);
                Assert.True(session.Ribbon.GetVisible(contact));

                session.Dial("0301111", inspector);
                // Log In keeps the control hidden; only Log Out restores it to visible and
                // enabled.
                session.Server.ReportLoginStatus("Log In");
                Assert.False(session.Ribbon.GetVisible(contact));
                session.Server.ReportLoginStatus("Log Out");
                Assert.True(session.Ribbon.GetVisible(contact));
                Assert.True(session.Ribbon.GetEnabled(contact));
            }
        }
    }
}
