// The example host: it does Outlook's part. It makes the in-memory Outlook, starts the add-in as
// VSTO would, loads the ribbon XML and calls onLoad, then runs one command a line from standard
// input on the UI thread and prints what comes back. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using System.Xml.Linq;
using Lorvolin.CA.OutlookIntegration2010;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools;
using PhoneSystem;

namespace OutlookHost
{
    /// <summary>
    /// Runs a simulated Outlook and drives the add-in's ribbon callbacks by reflection. Every
    /// command runs on the UI thread, so the static fields below are touched by one thread only.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The in-memory Outlook that the add-in is loaded into and that mail, contact and select
        /// commands change.
        /// </summary>
        private static readonly OutlookApplication outlook = new OutlookApplication();
        /// <summary>
        /// Maps the names given in mail and contact commands to their items. Reusing a name
        /// replaces the earlier item.
        /// </summary>
        private static readonly Dictionary<string, object> items = new Dictionary<string, object>();
        /// <summary>
        /// Used as a stack. Commands act on the last opened inspector and its ribbon, or on the
        /// explorer when the stack is empty.
        /// </summary>
        private static readonly List<OutlookInspector> inspectors = new List<OutlookInspector>();
        private static readonly RibbonUI ribbonUI = new RibbonUI();
        private static ThisAddIn addIn;
        private static IRibbonExtensibility ribbon;
        private static XElement explorerRibbon;
        private static XElement inspectorRibbon;
        /// <summary>
        /// Set by the menu command and read by entry. Before any menu, entry fails and prints an
        /// error.
        /// </summary>
        private static XElement lastMenu;

        [STAThread]
        public static void Main()
        {
            addIn = new ThisAddIn();
            // Load returns the add-in's ribbon object. Every Callback below is invoked on it by
            // method name.
            ribbon = addIn.Load(outlook);
            explorerRibbon = XElement.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            inspectorRibbon = XElement.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Mail.Read"));
            // The same RibbonUI is passed to the onLoad of both ribbons.
            foreach (XElement customUI in new[] { explorerRibbon, inspectorRibbon })
            {
                Callback((string)customUI.Attribute("onLoad"), ribbonUI);
            }
            Console.WriteLine("Outlook started with the add-in.");

            // Reading Handle forces the control's window handle to exist on this thread before the
            // input thread starts, because Invoke needs a handle to marshal to.
            var ui = new Control();
            ui.CreateControl();
            IntPtr handle = ui.Handle;
            var input = new Thread(() =>
            {
                string line;
                // End of input, or a line that is just quit, ends the loop.
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    // Copied into a variable scoped to the loop body, so the closure holds this
                    // line rather than the shared variable that the next ReadLine overwrites.
                    string command = line;
                    // Invoke waits for the command to finish, so commands run one at a time and in
                    // input order.
                    ui.Invoke(new MethodInvoker(() => Run(command)));
                }
                ui.Invoke(new MethodInvoker(Quit));
            }) { IsBackground = true };
            input.Start();
            // The message loop runs until Quit calls ExitThread.
            Application.Run();
        }

        private static void Quit()
        {
            // The explorer is closed before the add-in unloads.
            outlook.Explorer.CloseWindow();
            addIn.Unload();
            Console.WriteLine("Outlook closed.");
            Application.ExitThread();
        }

        private static void Run(string line)
        {
            // Splits on whitespace but keeps quoted runs whole and strips their quotes. For
            // example, pick list "two words" gives pick, list and two words.
            string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value.Trim('"')).ToArray();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            Console.WriteLine("> " + line);
            try
            {
                Execute(words);
            }
            catch (System.Exception e)
            {
                // Ribbon callbacks run through reflection, which wraps their exceptions, so the
                // inner message is printed when there is one.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }

        private static void Execute(string[] words)
        {
            object window = inspectors.Count > 0 ? (object)inspectors.Last() : outlook.Explorer;
            XElement customUI = inspectors.Count > 0 ? inspectorRibbon : explorerRibbon;
            switch (words[0])
            {
                case "mail":
                    // A sender starting with EX: is an Exchange address. The prefix is removed, so
                    // EX:abc becomes abc with type EX; any other sender goes in as SMTP.
                    bool exchange = words[2].StartsWith("EX:");
                    // A dash means no headers. Line endings are first reduced to LF and then
                    // expanded to CRLF, so mixed endings come out uniform and existing CRLFs are
                    // not doubled.
                    string headers = words[3] == "-" ? null : File.ReadAllText(words[3]).Replace("\r\n", "\n").Replace("\n", "\r\n");
                    // Every word after the headers is an attachment path, turned into an absolute
                    // path.
                    items[words[1]] = new OutlookMailItem(exchange ? words[2].Substring(3) : words[2], exchange ? "EX" : "SMTP", headers, words.Skip(4).Select(Path.GetFullPath));
                    break;
                case "contact":
                    // The three phone numbers are optional, and a dash skips one.
                    var contact = new OutlookContactItem { FullName = words[2], Email1Address = words[3], BusinessTelephoneNumber = Word(words, 4), MobileTelephoneNumber = Word(words, 5), HomeTelephoneNumber = Word(words, 6) };
                    items[words[1]] = contact;
                    outlook.Contacts.Add(contact);
                    break;
                case "exuser":
                    outlook.AddExchangeUser(words[1], words[2]);
                    break;
                case "select":
                    // Each name must come from an earlier mail or contact command; an unknown name
                    // fails and prints an error.
                    outlook.Explorer.Select(words.Skip(1).Select(id => items[id]).ToArray());
                    break;
                case "open":
                    // Pushing the inspector makes later ribbon commands target it.
                    inspectors.Add(outlook.Open(items[words[1]]));
                    Console.WriteLine("inspector of {0} opened", words[1]);
                    break;
                case "close":
                    // Closes and pops the most recent inspector. With none open, Last throws and
                    // an error is printed.
                    inspectors.Last().CloseWindow();
                    inspectors.Remove(inspectors.Last());
                    Console.WriteLine("inspector closed");
                    break;
                case "ribbon":
                    ShowRibbon(customUI, window);
                    break;
                case "press":
                    // The handler name and the control's tag both come from the element with that
                    // id in the current ribbon XML.
                    Callback(Attribute(customUI, words[1], "onAction"), Control(customUI, words[1], window));
                    break;
                case "toggle":
                    IRibbonControl toggle = Control(customUI, words[1], window);
                    // Reads the current pressed state and passes its negation to onAction, so
                    // false becomes true.
                    Callback(Attribute(customUI, words[1], "onAction"), toggle, !(bool)Callback(Attribute(customUI, words[1], "getPressed"), toggle));
                    break;
                case "menu":
                    string content = (string)Callback(Attribute(customUI, words[1], "getContent"), Control(customUI, words[1], window));
                    // An empty result is shown as a menu with no entries.
                    lastMenu = string.IsNullOrEmpty(content) ? new XElement("menu") : XElement.Parse(content);
                    foreach (XElement entry in lastMenu.Elements())
                    {
                        // Separators print their title, and every other entry prints its id and
                        // label.
                        Console.WriteLine(entry.Name.LocalName == "menuSeparator" ? "  -- " + (string)entry.Attribute("title") : "  " + (string)entry.Attribute("id") + ": " + (string)entry.Attribute("label"));
                    }
                    // Only button elements are counted, so separators are left out.
                    Console.WriteLine("  ({0} entries)", lastMenu.Elements().Count(e => e.Name.LocalName == "button"));
                    break;
                case "entry":
                    // Looks up the id in the last menu's XML, not in the ribbon, and uses that
                    // button's own onAction and tag.
                    XElement button = lastMenu.Elements().First(e => (string)e.Attribute("id") == words[1]);
                    Callback((string)button.Attribute("onAction"), new RibbonControl(words[1], (string)button.Attribute("tag"), window));
                    break;
                case "pick":
                    // The third word is passed as the chosen value to onChange.
                    Callback(Attribute(customUI, words[1], "onChange"), Control(customUI, words[1], window), words[2]);
                    break;
                case "pane":
                    Pane(words);
                    break;
                case "server":
                    Server(words);
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }

        private static void ShowRibbon(XElement customUI, object window)
        {
            // Groups are found at any depth, but only their direct children are listed.
            foreach (XElement group in customUI.Descendants().Where(e => e.Name.LocalName == "group"))
            {
                Console.WriteLine("group {0}{1}", (string)group.Attribute("label"), group.Attribute("getVisible") == null ? string.Empty :
                    " visible=" + Callback((string)group.Attribute("getVisible"), new RibbonControl((string)group.Attribute("id"), null, window)));
                foreach (XElement element in group.Elements())
                {
                    string id = (string)element.Attribute("id");
                    // The control carries the tag that the ribbon XML gives this id.
                    IRibbonControl control = Control(customUI, id, window);
                    Console.Write("  {0} ({1}): label=\"{2}\" enabled={3} visible={4}", id, element.Name.LocalName,
                        Callback((string)element.Attribute("getLabel"), control), Callback((string)element.Attribute("getEnabled"), control),
                        Callback((string)element.Attribute("getVisible"), control));
                    if (element.Attribute("getPressed") != null)
                    {
                        Console.Write(" pressed={0}", Callback((string)element.Attribute("getPressed"), control));
                    }
                    if (element.Attribute("getItemCount") != null)
                    {
                        // Asks for the count first, then one label per index. A count of 3 gives
                        // indices 0, 1 and 2.
                        int count = (int)Callback((string)element.Attribute("getItemCount"), control);
                        Console.Write(" items=[{0}]", string.Join(", ", Enumerable.Range(0, count).Select(i => Callback((string)element.Attribute("getItemLabel"), control, i))));
                    }
                    Console.WriteLine();
                }
            }
        }

        private static void Pane(string[] words)
        {
            // Acts on the most recently added task pane. With none, the index is -1 and the
            // command fails with an error.
            CustomTaskPane pane = addIn.CustomTaskPanes[addIn.CustomTaskPanes.Count - 1];
            // With no subcommand, the pane's state is only printed.
            switch (words.Length > 1 ? words[1] : string.Empty)
            {
                case "dock":
                    // The word is appended to the enum prefix and parsed without regard to case,
                    // so left gives msoCTPDockPositionLeft.
                    pane.DockPosition = (MsoCTPDockPosition)Enum.Parse(typeof(MsoCTPDockPosition), "msoCTPDockPosition" + words[2], true);
                    break;
                case "resize":
                    pane.Window.ClientSize = new Size(int.Parse(words[2]), int.Parse(words[3]));
                    break;
                case "close":
                    pane.Window.Close();
                    break;
            }
            // Lets the window messages caused by the change be handled before the pane's state is
            // read.
            Application.DoEvents();
            Console.WriteLine("pane \"{0}\": visible={1} dock={2} size={3}x{4}", pane.Title, pane.Visible,
                pane.DockPosition.ToString().Replace("msoCTPDockPosition", string.Empty), pane.Width, pane.Height);
            // Prints each row of every ListView placed directly on the pane's control, with
            // columns joined by a vertical bar.
            foreach (ListViewItem entry in pane.Control.Controls.OfType<ListView>().SelectMany(list => list.Items.Cast<ListViewItem>()))
            {
                Console.WriteLine("  " + string.Join(" | ", entry.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
            }
        }

        private static void Server(string[] words)
        {
            PhoneSystemServer server = PhoneSystemServer.Instance;
            switch (words[1])
            {
                case "call":
                    // The call's id is flagged as changed only when a fifth word equal to changed
                    // is given.
                    server.ReportCallStatus(words[2], words[3], words.Length > 4 && words[4] == "changed");
                    break;
                case "login":
                    server.ReportLoginStatus("Log In");
                    break;
                case "logout":
                    server.ReportLoginStatus("Log Out");
                    break;
                case "presence":
                    server.ReportPresence(words[2], words[3], words[4]);
                    break;
                case "language":
                    server.ReportLanguage(words[2]);
                    break;
            }
            // Lets queued messages, such as work posted to the UI thread by the handlers, run
            // before the next command.
            Application.DoEvents();
        }

        private static string Word(string[] words, int index)
        {
            // Returns null for a missing word or a dash.
            return words.Length > index && words[index] != "-" ? words[index] : null;
        }

        private static string Attribute(XElement customUI, string id, string name)
        {
            // Throws when no element has the id, and returns null when the element lacks the
            // attribute.
            return (string)customUI.Descendants().First(e => (string)e.Attribute("id") == id).Attribute(name);
        }

        private static IRibbonControl Control(XElement customUI, string id, object window)
        {
            // The control carries the element's tag, which the add-in uses to find the item behind
            // it.
            return new RibbonControl(id, Attribute(customUI, id, "tag"), window);
        }

        private static object Callback(string name, params object[] arguments)
        {
            // Finds a public method by name on the ribbon object. An overloaded name throws
            // AmbiguousMatchException, and the method's own exceptions come back wrapped, which
            // Run unwraps.
            return ribbon.GetType().GetMethod(name).Invoke(ribbon, arguments);
        }
    }
}
