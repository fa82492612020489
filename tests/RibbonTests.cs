/*
 * Checks the ribbon's state at start and how its callbacks answer: the custom UI XML for each
 * ribbon id, the first labels and enabled and pressed states, inspector controls found by tag, and
 * the empty or default answers for tags it does not know.
 */
using Lorvolin.CA.OutlookIntegration2010;
using Microsoft.Office.Core;
using Xunit;

namespace OutlookIntegration2010.Tests
{
    public class RibbonTests
    {
        [Fact]
        public void StartShowsTheExplorerRibbonsThreeControls()
        {
            using (var session = new AddInSession())
            {
                // Each ribbon id gets its own XML: the explorer's holds Common.Contact and the
                // read-mail ribbon holds ViewFax.
                string xml = session.Ribbon.GetCustomUI("Microsoft.Outlook.Explorer");
                Assert.Contains("tag=\"Common.Contact\"", xml);
                Assert.Equal("Contact", session.Ribbon.GetLabel(session.Control("Common.Contact")));
                Assert.Equal("Park Retrieve", session.Ribbon.GetLabel(session.Control("Call.ParkRetrieve")));
                Assert.Equal("Show Presence", session.Ribbon.GetLabel(session.Control("Presence.Panel")));
                // With nothing selected the Contact button starts disabled, while Park Retrieve is
                // enabled.
                Assert.False(session.Ribbon.GetEnabled(session.Control("Common.Contact")));
                Assert.True(session.Ribbon.GetEnabled(session.Control("Call.ParkRetrieve")));
                Assert.False(session.Ribbon.GetPressed(session.Control("Presence.Panel")));
                Assert.Contains("tag=\"ViewFax\"", session.Ribbon.GetCustomUI("Microsoft.Outlook.Mail.Read"));
            }
        }

        [Fact]
        public void InspectorTabCallbacksDispatchByTagAndFallBackToDefaults()
        {
            using (var session = new AddInSession())
            {
                // Even a mail with null headers leaves the inspector's Contact enabled and
                // Settings shown.
                var inspector = session.Outlook.Open(session.Mail(null));
                Ribbon ribbon = session.Ribbon;
                Assert.Equal("Contact", ribbon.GetLabel(session.Control("Contact", inspector)));
                Assert.True(ribbon.GetEnabled(session.Control("Contact", inspector)));
                Assert.True(ribbon.GetVisible(session.Control("Settings", inspector)));
                Assert.Equal("Settings", ribbon.GetLabel(session.Control("Settings", inspector)));
                // An unknown, empty or null tag gets an empty string, false, a null image or zero
                // from every callback, and the actions do nothing.
                foreach (string tag in new[] { "Unknown", string.Empty, null })
                {
                    IRibbonControl control = session.Control(tag, inspector);
                    Assert.Equal(string.Empty, ribbon.GetLabel(control));
                    Assert.False(ribbon.GetEnabled(control));
                    Assert.False(ribbon.GetVisible(control));
                    Assert.Null(ribbon.GetImage(control));
                    Assert.Equal(string.Empty, ribbon.GetContent(control));
                    Assert.Equal(0, ribbon.GetItemCount(control));
                    Assert.Equal(string.Empty, ribbon.GetItemLabel(control, 0));
                    Assert.Equal(string.Empty, ribbon.GetText(control));
                    ribbon.OnAction(control);
                    ribbon.OnChange(control, "x");
                }
                // No output at all shows that neither OnAction nor OnChange sent anything to the
                // server for these tags.
                Assert.Equal(string.Empty, session.ServerOutput.ToString());
            }
        }
    }
}
