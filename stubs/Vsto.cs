// Stand-in for the VSTO runtime (host program): custom task panes, which show their control in a
// plain window while visible, and the Outlook add-in base class that the runtime starts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
    /// <summary>
    /// Unlike VSTO's pane, which docks inside the Office window, this stub shows the control in a
    /// separate floating Form created on first show.
    /// </summary>
    public class CustomTaskPane : IDisposable
    {
        private Form window;
        private bool visible;
        private MsoCTPDockPosition dockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
        private int width = 250;
        private int height = 250;

        public CustomTaskPane(UserControl control, string title)
        {
            Control = control;
            Title = title;
        }

        public event EventHandler VisibleChanged;
        public event EventHandler DockPositionChanged;

        public UserControl Control { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// The pane's window while it has been shown; the user closes, resizes or looks at it.
        /// </summary>
        public Form Window
        {
            get { return window; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                {
                    return;
                }
                visible = value;
                if (value)
                {
                    ShowWindow();
                }
                else if (window != null)
                {
                    window.Hide();
                }
                if (VisibleChanged != null)
                {
                    VisibleChanged(this, EventArgs.Empty);
                }
            }
        }

        public MsoCTPDockPosition DockPosition
        {
            get { return dockPosition; }
            set
            {
                // Only the stored value and the event change; the stub's window does not move,
                // whereas Office re-docks the pane.
                if (dockPosition != value)
                {
                    dockPosition = value;
                    if (DockPositionChanged != null)
                    {
                        DockPositionChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public int Width
        {
            get { return window != null ? window.ClientSize.Width : width; }
            set
            {
                width = value;
                if (window != null)
                {
                    window.ClientSize = new Size(value, window.ClientSize.Height);
                }
            }
        }

        public int Height
        {
            get { return window != null ? window.ClientSize.Height : height; }
            set
            {
                height = value;
                if (window != null)
                {
                    window.ClientSize = new Size(window.ClientSize.Width, value);
                }
            }
        }

        public void Dispose()
        {
            if (window != null)
            {
                window.Controls.Remove(Control);
                window.Dispose();
                window = null;
            }
        }

        private void ShowWindow()
        {
            if (window == null)
            {
                window = new Form { Text = Title, ClientSize = new Size(width, height), ShowInTaskbar = false };
                Control.Dock = DockStyle.Fill;
                window.Controls.Add(Control);
                window.ClientSizeChanged += (sender, e) =>
                {
                    width = window.ClientSize.Width;
                    height = window.ClientSize.Height;
                };
                window.FormClosing += (sender, e) =>
                {
                    // Closing is cancelled and turned into a hide, so the same Form and control
                    // show again later. Office's pane close button likewise only hides the pane
                    // and raises VisibleChanged.
                    e.Cancel = true;
                    Visible = false;
                };
            }
            window.Show();
        }
    }

    public class CustomTaskPaneCollection
    {
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        public int Count
        {
            get { return panes.Count; }
        }

        public CustomTaskPane this[int index]
        {
            get { return panes[index]; }
        }

        public CustomTaskPane Add(UserControl control, string title)
        {
            var pane = new CustomTaskPane(control, title);
            panes.Add(pane);
            return pane;
        }

        public bool Remove(CustomTaskPane taskPane)
        {
            return panes.Remove(taskPane);
        }
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    using Microsoft.Office.Tools;

    public abstract class OutlookAddInBase
    {
        private readonly CustomTaskPaneCollection customTaskPanes = new CustomTaskPaneCollection();

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        public Microsoft.Office.Interop.Outlook.Application Application { get; private set; }

        public CustomTaskPaneCollection CustomTaskPanes
        {
            get { return customTaskPanes; }
        }

        /// <summary>
        /// What the VSTO runtime does when Outlook loads the add-in: it asks for the ribbon object,
        /// whose XML Outlook loads, and then raises Startup.
        /// </summary>
        public IRibbonExtensibility Load(Microsoft.Office.Interop.Outlook.Application application)
        {
            Application = application;
            Initialize();
            IRibbonExtensibility ribbon = CreateRibbonExtensibilityObject();
            if (Startup != null)
            {
                Startup(this, EventArgs.Empty);
            }
            return ribbon;
        }

        /// <summary>
        /// What the VSTO runtime does when Outlook closes.
        /// </summary>
        public void Unload()
        {
            if (Shutdown != null)
            {
                Shutdown(this, EventArgs.Empty);
            }
        }

        protected virtual void Initialize()
        {
        }

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }
    }
}
