/*
 * Starts the add-in against an in-memory Outlook and the shared phone system server singleton, and
 * puts the shared state back afterwards. The constructor order matters: it creates the session
 * folder, points XDG_CONFIG_HOME at it, writes the config flag, sends the server's output into
 * ServerOutput, clears presence and reports English, and only then loads the add-in and its
 * ribbon. The helpers build mails, contacts and ribbon controls that tests pass to the ribbon
 * callbacks. Dispose closes the explorer, unloads the add-in and restores the server output, the
 * language and the config flag so the next session starts from the same point.
 */
using System;
using System.IO;
using System.Linq;
using Lorvolin.CA.OutlookIntegration2010;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools;
using PhoneSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OutlookIntegration2010.Tests
{
    /// <summary>
    /// Outlook with the add-in started as the example host starts it: in-memory Outlook, the
    /// add-in loaded, its ribbon loaded, a fresh settings folder and the server's output captured.
    /// </summary>
    public sealed class AddInSession : IDisposable
    {
        public readonly OutlookApplication Outlook = new OutlookApplication();
        public readonly ThisAddIn AddIn = new ThisAddIn();
        public readonly RibbonUI RibbonUI = new RibbonUI();
        public readonly StringWriter ServerOutput = new StringWriter();
        public readonly Ribbon Ribbon;
        /// <summary>
        /// A random name under the temp path gives each session its own folder; nothing here
        /// deletes it afterwards.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "OutlookIntegrationTests", Path.GetRandomFileName());

        public AddInSession(string configFlag = "0")
        {
            Directory.CreateDirectory(Folder);
            // Set before Load, so anything the add-in reads from this variable while loading sees
            // the fresh folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            // Written before Load; tests pass "1" to check that the contact menu and header reader
            // go quiet, and the default "0" leaves them active.
            SetConfigFlag(configFlag);
            // Redirected before Load, so every line the add-in sends to the server during the
            // session, including any sent while loading, lands in ServerOutput.
            Server.Output = ServerOutput;
            // Presence entries would otherwise survive from an earlier session, because the server
            // is a singleton.
            Server.Presence.Clear();
            Server.ReportLanguage("English");
            // Load returns an object; the cast throws InvalidCastException if it is not a Ribbon.
            Ribbon = (Ribbon)AddIn.Load(Outlook);
            // Handing over this RibbonUI lets tests read its InvalidateCount to see when the
            // add-in refreshed the ribbon.
            Ribbon.Ribbon_Load(RibbonUI);
        }

        public PhoneSystemServer Server
        {
            get { return PhoneSystemServer.Instance; }
        }

        public CustomTaskPane Pane
        {
            // Takes the last pane in the collection; LanguageTests relies on the rebuilt pane
            // being that last entry after a language change.
            get { return AddIn.CustomTaskPanes[AddIn.CustomTaskPanes.Count - 1]; }
        }

        /// <summary>
        /// Marks a mail as coming from the unified messaging system and carries no Caller-ID line,
        /// so tests append one when they need a number.
        /// </summary>
        public const string NS1000Headers = "Received: from pbx\r\nX-Mailer: NS1000 Unified Messaging\r\nSubject: Voice mail\r\n";

        /// <summary>
        /// The id of the call that the server made last.
        /// </summary>
        public string LastCallId
        {
            // Scans all captured output for "(call N)" and returns the digits of the last match,
            // e.g. output with "(call 3)" then "(call 7)" gives "7"; Last throws
            // InvalidOperationException if no call has been printed yet.
            get { return System.Text.RegularExpressions.Regex.Matches(ServerOutput.ToString(), @"\(call (\d+)\)").Cast<System.Text.RegularExpressions.Match>().Last().Groups[1].Value; }
        }

        public IRibbonControl Control(string tag, object window = null)
        {
            // The tag serves as both id and tag; leaving window null targets the explorer ribbon.
            return new RibbonControl(tag, tag, window ?? Outlook.Explorer);
        }

        public string File(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            // Writes into the session folder, overwriting any earlier file of the same name.
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        public OutlookMailItem Mail(string headers, params string[] attachments)
        {
            return new OutlookMailItem("anna@example.com", "SMTP", headers, attachments.Select(name => File(name, name)));
        }

        public OutlookContactItem Contact(string name, string email, string business, string mobile = null)
        {
            var contact = new OutlookContactItem { FullName = name, Email1Address = email, BusinessTelephoneNumber = business, MobileTelephoneNumber = mobile };
            Outlook.Contacts.Add(contact);
            return contact;
        }

        /// <summary>
        /// Presses the menu entry that dials the number, in the window.
        /// </summary>
        public void Dial(string number, object window = null)
        {
            // The number travels in the control's tag, under the id of the first contact-menu
            // entry.
            Ribbon.OnContactMenuAction(new RibbonControl("ContactNumber0", number, window ?? Outlook.Explorer));
        }

        public void Dispose()
        {
            Outlook.Explorer.CloseWindow();
            AddIn.Unload();
            // Pumps pending Windows Forms messages so work queued by closing and unloading runs
            // before the shared state is reset.
            System.Windows.Forms.Application.DoEvents();
            Server.Output = Console.Out;
            OILanguageManager.ChangeLanguage("English");
            // Resetting to "0" keeps a session that used "1" from leaking its flag into the next
            // one.
            SetConfigFlag("0");
        }

        private static void SetConfigFlag(string value)
        {
            // The add-in's config file is the assembly path plus ".config"; the whole file is
            // replaced with a single appSettings key.
            string path = typeof(ThisAddIn).Assembly.Location + ".config";
            System.IO.File.WriteAllText(path, "<configuration><appSettings><add key=\"OutlookMailControlFlag\" value=\"" + value + "\" /></appSettings></configuration>");
        }
    }
}
