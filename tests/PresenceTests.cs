/*
 * Checks the presence task pane: the toggle shows and hides it, the list is filled from the
 * server's presence reports, a double click dials, and hiding writes the size to the settings
 * file. Other tests cover how stored position, width and orientation are read and written back,
 * how a resized pane snaps to a minimum size, and what happens when the pane or the explorer is
 * closed from outside.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;

namespace OutlookIntegration2010.Tests
{
    public class PresenceTests
    {
        private static void Toggle(AddInSession session)
        {
            IRibbonControl toggle = session.Control("Presence.Panel");
            // Flips the button from its current pressed state, so calling it twice shows and then
            // hides the pane.
            session.Ribbon.OnToggleAction(toggle, !session.Ribbon.GetPressed(toggle));
        }

        private static string[] Extensions(AddInSession session)
        {
            // Single throws unless the pane holds exactly one ListView; each row's text is an
            // extension.
            return session.Pane.Control.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        [Fact]
        public void ToggleShowsThePresenceListAndHidingSavesTheSize()
        {
            using (var session = new AddInSession())
            {
                // Presence reported before the pane exists still appears once it is shown.
                session.Server.ReportPresence("201", "Anna Meier", "Available");
                Toggle(session);
                Assert.True(session.Pane.Visible);
                // The pane opens docked right and 600 wide.
                Assert.Equal(MsoCTPDockPosition.msoCTPDockPositionRight, session.Pane.DockPosition);
                Assert.Equal(600, session.Pane.Width);
                Assert.Equal("Hide Presence", session.Ribbon.GetLabel(session.Control("Presence.Panel")));
                Assert.True(session.Ribbon.GetPressed(session.Control("Presence.Panel")));
                Assert.Equal(new[] { "201" }, Extensions(session));

                // A report while the pane is shown adds the row straight away.
                session.Server.ReportPresence("202", "Ben Kurz", "Busy");
                Assert.Equal(new[] { "201", "202" }, Extensions(session));
                ListView list = session.Pane.Control.Controls.OfType<ListView>().Single();
                list.Items[1].Selected = true;
                // OnDoubleClick is protected, so it is called through reflection; with row 202
                // selected, the add-in dials 202.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                Assert.Contains("make call 202", session.ServerOutput.ToString());

                // Resizing the window to 450 wide before hiding makes 450 the saved width.
                session.Pane.Window.ClientSize = new Size(450, 350);
                Toggle(session);
                Assert.False(session.Pane.Visible);
                Assert.False(session.Ribbon.GetPressed(session.Control("Presence.Panel")));
                Assert.Contains("<PresenceWidth>450</PresenceWidth>", System.IO.File.ReadAllText(session.AddIn.Controller.SettingsManager.FilePath));
            }
        }

        [Fact]
        public void ScreenDataIsCentredOnlyWhileBothPositionsAreNotSet()
        {
            // Each row holds the stored X, Y and width, then the values expected back: only when
            // both positions are NOTSET do they become 340 and 250; with only X as NOTSET, X
            // becomes 20 and Y keeps 50; unreadable values turn into 20, 20 and 600.
            var cases = new[]
            {
                new[] { "NOTSET", "NOTSET", "600", "340", "250", "600" },
                new[] { "NOTSET", "50", "600", "20", "50", "600" },
                new[] { "x", "y", "wide", "20", "20", "600" },
            };
            foreach (string[] settings in cases)
            {
                using (var session = new AddInSession())
                {
                    var settingsManager = session.AddIn.Controller.SettingsManager;
                    settingsManager.SetData("PresenceXPos", settings[0]);
                    settingsManager.SetData("PresenceYPos", settings[1]);
                    settingsManager.SetData("PresenceWidth", settings[2]);
                    Toggle(session);
                    // Moving the pane to the left writes "LEFT" as the stored orientation.
                    session.Pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionLeft;
                    Assert.Equal(settings[3], settingsManager.GetData("PresenceXPos"));
                    Assert.Equal(settings[4], settingsManager.GetData("PresenceYPos"));
                    Assert.Equal(settings[5], settingsManager.GetData("PresenceWidth"));
                    Assert.Equal("LEFT", settingsManager.GetData("Orientation"));
                }
            }
        }

        [Fact]
        public void ResizedPaneSnapsBackToTheMinimumSize()
        {
            // Each case holds the stored orientation, the size the window is set to, and the pane
            // size expected: a left pane 100 wide goes to 200, a top pane 120 high goes to 200, a
            // floating 195 by 150 goes to 200 by 200, and a right pane at 300 by 100 is left as it
            // is.
            var cases = new[]
            {
                Tuple.Create("LEFT", new Size(100, 300), new Size(200, 300)),
                Tuple.Create("TOP", new Size(500, 120), new Size(500, 200)),
                Tuple.Create("FLOATING", new Size(195, 150), new Size(200, 200)),
                Tuple.Create("RIGHT", new Size(300, 100), new Size(300, 100)),
            };
            foreach (var resize in cases)
            {
                using (var session = new AddInSession())
                {
                    session.AddIn.Controller.SettingsManager.SetData("Orientation", resize.Item1);
                    Toggle(session);
                    session.Pane.Window.ClientSize = resize.Item2;
                    Assert.Equal(resize.Item3, new Size(session.Pane.Width, session.Pane.Height));
                }
            }
        }

        [Fact]
        public void OrientationIsReadCaseSensitivelyWithRightAsDefault()
        {
            // "BOTTOM" docks the pane at the bottom, while the lower-case "left" is not recognised
            // and falls back to the right.
            foreach (var orientation in new[] { Tuple.Create("BOTTOM", MsoCTPDockPosition.msoCTPDockPositionBottom), Tuple.Create("left", MsoCTPDockPosition.msoCTPDockPositionRight) })
            {
                using (var session = new AddInSession())
                {
                    session.AddIn.Controller.SettingsManager.SetData("Orientation", orientation.Item1);
                    Toggle(session);
                    Assert.Equal(orientation.Item2, session.Pane.DockPosition);
                    session.Pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionFloating;
                    // Docking the pane as floating is saved as "FLOATING".
                    Assert.Equal("FLOATING", session.AddIn.Controller.SettingsManager.GetData("Orientation"));
                }
            }
        }

        [Fact]
        public void PaneClosedFromOutsideUnpressesTheToggle()
        {
            using (var session = new AddInSession())
            {
                Toggle(session);
                // Closing the pane's window from outside hides it and resets the button to
                // unpressed with the "Show Presence" label.
                session.Pane.Window.Close();
                Assert.False(session.Pane.Visible);
                Assert.False(session.Ribbon.GetPressed(session.Control("Presence.Panel")));
                Assert.Equal("Show Presence", session.Ribbon.GetLabel(session.Control("Presence.Panel")));

                Toggle(session);
                Assert.True(session.Pane.Visible);
                // The pane is kept before the explorer closes so that the same object can be
                // checked once the window is gone.
                var pane = session.Pane;
                session.Outlook.Explorer.CloseWindow();
                Assert.False(pane.Visible);
            }
        }
    }
}
