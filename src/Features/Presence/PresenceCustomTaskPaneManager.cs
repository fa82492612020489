/*
 * Creates and runs the Outlook custom task pane that hosts the presence panel for one explorer
 * window: it builds the pane hidden, shows it at a requested dock position, keeps it from
 * shrinking below minimum sizes, and saves and restores its position and size through the add-in's
 * settings manager. When the dock position changes, the pane's native window sits under a
 * different dock container, so the class finds it by Win32 class and localized caption through
 * lazily cached handles. It re-attaches the matching WindowListener when the dock changes or data
 * first loads. A language change tears the pane down and rebuilds it with the new caption, then
 * restores its visibility, orientation and last size. The constructor runs Initialize.
 * Deinitialize must come before another Initialize, because Initialize does nothing while a pane
 * already exists.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools;
using Lorvolin.CA.OutlookIntegration2010.Explorer;
using Lorvolin.CA.OutlookIntegration2010.ServiceAgent;
using Lorvolin.CA.OutlookIntegrationCommon.Common;
using Lorvolin.CA.OutlookIntegrationCommon.Language;
using Lorvolin.CA.OutlookIntegrationCommon.PresencePanel;
using Lorvolin.CA.OutlookIntegrationCommon.Win32Interop;
using Logger = Lorvolin.LoggerIF;

namespace Lorvolin.CA.OutlookIntegration2010.Features.Presence
{
    /// <summary>
    /// Owns one CustomTaskPane, its presence user control, five per-dock window listeners and the
    /// native handles used to reach the pane window; one instance per WrappedExplorer.
    /// </summary>
    internal class PresenceCustomTaskPaneManager : IDisposable
    {
        #region CONSTANTS

        /// <summary>
        /// Minimum pane sizes in pixels: docked panes are limited on the axis the user can drag
        /// (height for top/bottom, width for left/right), floating panes on both axes.
        /// </summary>
        private const int MinDockHeight = 200;
        private const int MinDockWidth = 200;
        private const int MinFloatHeight = 200;
        private const int MinFloatWidth = 200;
        /// <summary>
        /// Floating panes get this many pixels of slack: a size within 10 of the minimum is snapped
        /// back silently, while a smaller one also gets an Escape keystroke (see Control_Resize).
        /// </summary>
        private const int ResizeBuffer = 10;

        #endregion

        #region VARIABLE

        /// <summary>
        /// The control hosted in the pane; recreated by Initialize and released by Deinitialize.
        /// </summary>
        private IPresencePanelView presenceUserControl;
        private CustomTaskPane presenceCustomTaskPane;
        private WrappedExplorer wrappedExplorer;
        /// <summary>
        /// Passed to each newly created user control in Initialize; set to true by the
        /// language-change handler before it rebuilds the pane.
        /// </summary>
        private bool isLanguageChanged;
        /// <summary>
        /// Win32 window class and window names searched with FindWindowEx/FindWindowW to locate the
        /// explorer's dock containers and the pane window itself.
        /// </summary>
        private readonly string FolderViewWindowClass = "rctrl_renwnd32";
        private readonly string CustomTaskPaneWindowClass = "MsoCommandBar";
        private readonly string CommandBarDockWindowClass = "MsoCommandBarDock";
        private readonly string TopBarDockWindowName = "MsoDockTop";
        private readonly string BottomBarDockWindowName = "MsoDockBottom";
        private readonly string LeftBarDockWindowName = "MsoDockLeft";
        private readonly string RightBarDockWindowName = "MsoDockRight";
        /// <summary>
        /// Cleared by the first DataLoadedCompleted event, so the saved size and position are
        /// applied only once per manager instance.
        /// </summary>
        private bool isFirstShown = true;
        private bool disposed;
        /// <summary>
        /// Last known pane position and size. Filled by GetPresencePaneDimension or the ScreenData
        /// setter, and read by SetCustomTaskPaneSize when the pane is sized.
        /// </summary>
        private PanelScreenData screenData = new PanelScreenData();

        /// <summary>
        /// One listener per dock position, because the pane's native window differs for each;
        /// InitializeWindowListener starts only the one matching the current dock.
        /// </summary>
        private WindowListener floatingTaskPaneListener = new WindowListener();
        private WindowListener leftTaskPaneListener = new WindowListener();
        private WindowListener rightTaskPaneListener = new WindowListener();
        private WindowListener topTaskPaneListener = new WindowListener();
        private WindowListener bottomTaskPaneListener = new WindowListener();

        /// <summary>
        /// Handle cache; zero means not yet found, and every lookup property retries FindWindowEx
        /// while its field is still zero.
        /// </summary>
        private IntPtr explorerHandle = IntPtr.Zero;
        private IntPtr folderViewHandle = IntPtr.Zero;
        private IntPtr topbarDockHandle = IntPtr.Zero;
        private IntPtr bottombarDockHandle = IntPtr.Zero;
        private IntPtr leftbarDockHandle = IntPtr.Zero;
        private IntPtr rightbarDockHandle = IntPtr.Zero;
        private IntPtr floatingTaskPaneHandle = IntPtr.Zero;
        private IntPtr topTaskPaneHandle = IntPtr.Zero;
        private IntPtr bottomTaskPaneHandle = IntPtr.Zero;
        private IntPtr leftTaskPaneHandle = IntPtr.Zero;
        private IntPtr rightTaskPaneHandle = IntPtr.Zero;

        /// <summary>
        /// Orientation text ("TOP", "BOTTOM", "LEFT", "RIGHT", "FLOATING") used by
        /// SetCustomTaskPaneSize; any other value, including the initial empty string, maps to the
        /// right dock.
        /// </summary>
        public string DockOrientation = String.Empty;

        #endregion

        #region EVENTS

        /// <summary>
        /// Raised with the new orientation text after the pane is moved to another dock while
        /// visible.
        /// </summary>
        public event PanelOrientationChangedEventHandler PanelOrientationUpdated;
        /// <summary>
        /// Raised on every VisibleChanged of the pane, whether it was shown or hidden.
        /// </summary>
        public event PanelOrientationClosedEventHandler PanelOrientationClosed;

        #endregion

        #region DISPOSE

        ~PresenceCustomTaskPaneManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposeManagedResources)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Stores the explorer and its native window handle, which is the parent for all dock
        /// lookups, then builds the hidden pane.
        /// </summary>
        public PresenceCustomTaskPaneManager(WrappedExplorer wrappedExplorer)
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (this.wrappedExplorer == null)
            {
                this.wrappedExplorer = wrappedExplorer;

                if (IntPtr.Zero == explorerHandle)
                {
                    explorerHandle = this.wrappedExplorer.Handle;
                }
            }

            Initialize();

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Reads the pane window's screen rectangle for the position and the pane's own
        /// Height/Width for the size, and writes them into the shared screenData field before
        /// returning it. Callers therefore also change what SetCustomTaskPaneSize will apply later.
        /// </summary>
        public PanelScreenData GetPresencePaneDimension()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            var rectangleControl = UnsafeNativeMethods.GetWindowRectange(PresenceCustomTaskPaneHandle);
            screenData.XPos = rectangleControl.Location.X;
            screenData.YPos = rectangleControl.Location.Y;
            screenData.Height = presenceCustomTaskPane.Height;
            screenData.Width = presenceCustomTaskPane.Width;

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
            return screenData;
        }

        /// <summary>
        /// The setter ignores null, so screenData is never null.
        /// </summary>
        public PanelScreenData ScreenData
        {
            get
            {
                return screenData;
            }
            set
            {
                if (value != null)
                {
                    screenData = value;
                }
            }
        }

        /// <summary>
        /// Finds the explorer's direct child window of the folder view class and caches it once
        /// found.
        /// </summary>
        private IntPtr FolderViewHandle
        {
            get
            {
                if (folderViewHandle == IntPtr.Zero)
                {
                    folderViewHandle = UnsafeNativeMethods.FindWindowEx(explorerHandle, IntPtr.Zero, FolderViewWindowClass, null);
                }

                return folderViewHandle;
            }
        }

        /// <summary>
        /// The four dock handles are direct children of the explorer window of class
        /// MsoCommandBarDock, told apart by window name; each is cached after the first nonzero
        /// lookup.
        /// </summary>
        private IntPtr TopbarDockHandle
        {
            get
            {
                if (topbarDockHandle == IntPtr.Zero)
                {
                    topbarDockHandle = UnsafeNativeMethods.FindWindowEx(explorerHandle, IntPtr.Zero, CommandBarDockWindowClass, TopBarDockWindowName);
                }

                return topbarDockHandle;
            }
        }

        private IntPtr BottombarDockHandle
        {
            get
            {
                if (bottombarDockHandle == IntPtr.Zero)
                {
                    bottombarDockHandle = UnsafeNativeMethods.FindWindowEx(explorerHandle, IntPtr.Zero, CommandBarDockWindowClass, BottomBarDockWindowName);
                }

                return bottombarDockHandle;
            }
        }

        private IntPtr LeftbarDockHandle
        {
            get
            {
                if (leftbarDockHandle == IntPtr.Zero)
                {
                    leftbarDockHandle = UnsafeNativeMethods.FindWindowEx(explorerHandle, IntPtr.Zero, CommandBarDockWindowClass, LeftBarDockWindowName);
                }

                return leftbarDockHandle;
            }
        }

        private IntPtr RightbarDockHandle
        {
            get
            {
                if (rightbarDockHandle == IntPtr.Zero)
                {
                    rightbarDockHandle = UnsafeNativeMethods.FindWindowEx(explorerHandle, IntPtr.Zero, CommandBarDockWindowClass, RightBarDockWindowName);
                }

                return rightbarDockHandle;
            }
        }

        private IntPtr TopTaskPaneHandle
        {
            get
            {
                //Assuming that Top Task Pane is just below the "MsoCommandBarDock" class with window name as "MsoDockTop".
                //The assumption is needed as there is no way to track multiple windows with custom classes.
                if (topTaskPaneHandle == IntPtr.Zero)
                {
                    // The caption searched for is the current localized presence title, so a
                    // cached handle is valid only for the pane built under that language;
                    // Deinitialize clears these caches before a rebuild.
                    topTaskPaneHandle = UnsafeNativeMethods.FindWindowEx(TopbarDockHandle, IntPtr.Zero, CustomTaskPaneWindowClass, OILanguageController.GetInstance.Presence.PresenceTitle);
                }

                return topTaskPaneHandle;
            }
        }

        private IntPtr BottomTaskPaneHandle
        {
            get
            {
                //Assuming that Bottom Task Pane is just below the "MsoCommandBarDock" class with window name as "MsoDockBottom".
                //The assumption is needed as there is no way to track multiple windows with custom classes.
                if (bottomTaskPaneHandle == IntPtr.Zero)
                {
                    bottomTaskPaneHandle = UnsafeNativeMethods.FindWindowEx(BottombarDockHandle, IntPtr.Zero, CustomTaskPaneWindowClass, OILanguageController.GetInstance.Presence.PresenceTitle);
                }

                return bottomTaskPaneHandle;
            }
        }

        private IntPtr LeftTaskPaneHandle
        {
            get
            {
                //Assuming that Left Task Pane is just below the "MsoCommandBarDock" class with window name as "MsoDockLeft".
                //The assumption is needed as there is no way to track multiple windows with custom classes.
                if (leftTaskPaneHandle == IntPtr.Zero)
                {
                    leftTaskPaneHandle = UnsafeNativeMethods.FindWindowEx(LeftbarDockHandle, IntPtr.Zero, CustomTaskPaneWindowClass, OILanguageController.GetInstance.Presence.PresenceTitle);
                }

                return leftTaskPaneHandle;
            }
        }

        private IntPtr RightTaskPaneHandle
        {
            get
            {
                //Assuming that Right Task Pane is just below the "MsoCommandBarDock" class with window name as "MsoDockRight".
                //The assumption is needed as there is no way to track multiple windows with custom classes.
                if (rightTaskPaneHandle == IntPtr.Zero)
                {
                    rightTaskPaneHandle = UnsafeNativeMethods.FindWindowEx(RightbarDockHandle, IntPtr.Zero, CustomTaskPaneWindowClass, OILanguageController.GetInstance.Presence.PresenceTitle);
                }

                return rightTaskPaneHandle;
            }
        }

        private IntPtr FloatingTaskPaneHandle
        {
            get
            {
                if (floatingTaskPaneHandle == IntPtr.Zero)
                {
                    // A floating pane is not a child of any dock, so it is searched for as a
                    // top-level window by class and caption.
                    floatingTaskPaneHandle = UnsafeNativeMethods.FindWindowW(CustomTaskPaneWindowClass, OILanguageController.GetInstance.Presence.PresenceTitle);
                }

                return floatingTaskPaneHandle;
            }
        }

        /// <summary>
        /// Picks the cached-lookup property for the pane's current dock position; any other
        /// position gives IntPtr.Zero.
        /// </summary>
        private IntPtr PresenceCustomTaskPaneHandle
        {
            get
            {
                switch (presenceCustomTaskPane.DockPosition)
                {
                    case MsoCTPDockPosition.msoCTPDockPositionBottom:
                        return BottomTaskPaneHandle;
                    case MsoCTPDockPosition.msoCTPDockPositionFloating:
                        return FloatingTaskPaneHandle;
                    case MsoCTPDockPosition.msoCTPDockPositionLeft:
                        return LeftTaskPaneHandle;
                    case MsoCTPDockPosition.msoCTPDockPositionRight:
                        return RightTaskPaneHandle;
                    case MsoCTPDockPosition.msoCTPDockPositionTop:
                        return TopTaskPaneHandle;
                    default:
                        return IntPtr.Zero;
                }
            }
        }

        #endregion

        #region METHODS

        #region INITIALIZATION
        /// <summary>
        /// Does nothing if a pane already exists. The model is given the controller's presence
        /// panel provider before the pane is added with the localized title as its caption. The
        /// pane starts hidden, its listener is attached for the initial dock, and events are wired
        /// last once all objects exist.
        /// </summary>
        private void Initialize()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (null == presenceCustomTaskPane)
            {
                IPresencePanelModel model = new PresencePanelModel();
                presenceUserControl = new PresencePanelMainControl(new PresencePanelController(wrappedExplorer.Manager.ThisAddIn.Controller), model);
                presenceUserControl.IsLanguageChanged = isLanguageChanged;
                model.SetPresencePanelProvider(wrappedExplorer.Manager.ThisAddIn.Controller.PresencePanelManager);

                presenceCustomTaskPane = wrappedExplorer.Manager.ThisAddIn.CustomTaskPanes.Add(presenceUserControl as System.Windows.Forms.UserControl, OILanguageController.GetInstance.Presence.PresenceTitle);

                // The pane stays hidden until ShowPresencePaneControl, SetCustomTaskPaneSize or
                // the language-change handler makes it visible.
                presenceCustomTaskPane.Visible = false;

                InitializeWindowListener();

                ConnectEvents();
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Undoes Initialize in reverse: events first so no handler runs on a half-removed pane,
        /// then listeners and cached pane handles, then the control and the pane itself. The dock
        /// container handles are kept, since the explorer window is unchanged. Calling it twice
        /// would dereference the null fields.
        /// </summary>
        public void Deinitialize()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            DisconnectEvents();

            floatingTaskPaneListener.Deinitialize();
            leftTaskPaneListener.Deinitialize();
            rightTaskPaneListener.Deinitialize();
            topTaskPaneListener.Deinitialize();
            bottomTaskPaneListener.Deinitialize();
            // Pane handles depend on the localized caption, so they are cleared here and looked up
            // again after the next Initialize.
            floatingTaskPaneHandle = leftTaskPaneHandle = rightTaskPaneHandle = topTaskPaneHandle = bottomTaskPaneHandle = IntPtr.Zero;

            presenceUserControl.Deinitialize();
            presenceUserControl = null;

            wrappedExplorer.Manager.ThisAddIn.CustomTaskPanes.Remove(presenceCustomTaskPane);
            presenceCustomTaskPane.Dispose();
            presenceCustomTaskPane = null;

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Connects the data-loaded, dock-change, resize and visibility handlers plus the static
        /// language-change event; DisconnectEvents must remove each of them, because the static
        /// event would otherwise keep this instance alive.
        /// </summary>
        private void ConnectEvents()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            presenceUserControl.DataLoadedCompletedEvent += new DataLoadedCompletedEventHandler(PresenceUserControlDataLoadedCompletedEvent);

            presenceCustomTaskPane.DockPositionChanged += OnPanelOrientationUpdated;
            presenceCustomTaskPane.Control.Resize += Control_Resize;
            presenceCustomTaskPane.VisibleChanged += OnPanelOrientationClosed;

            OILanguageManager.LanguageChanged += new OILanguageManager.LanguageChangeEventHandler(OILanguageManager_LanguageChanged);

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Resize the Panel to Minimum Size of the Panel Width/Height = 200
        /// </summary>
        void Control_Resize(object sender, EventArgs e)
        {
            // Only the axis the user can drag for the current dock is checked. Each branch sends
            // Escape to the foreground window, then forces the pane back to the minimum and
            // repaints.
            switch (presenceCustomTaskPane.DockPosition)
            {
                case MsoCTPDockPosition.msoCTPDockPositionTop:
                    if (presenceCustomTaskPane.Height < MinDockHeight)
                    {
                        System.Windows.Forms.SendKeys.Send("{ESC}");

                        presenceCustomTaskPane.Height = MinDockHeight;
                        presenceCustomTaskPane.Control.Refresh();
                    }
                    break;

                case MsoCTPDockPosition.msoCTPDockPositionBottom:
                    if (presenceCustomTaskPane.Height < MinDockHeight)
                    {
                        System.Windows.Forms.SendKeys.Send("{ESC}");

                        presenceCustomTaskPane.Height = MinDockHeight;
                        presenceCustomTaskPane.Control.Refresh();
                    }
                    break;

                case MsoCTPDockPosition.msoCTPDockPositionLeft:
                    if (presenceCustomTaskPane.Width < MinDockWidth)
                    {
                        System.Windows.Forms.SendKeys.Send("{ESC}");

                        presenceCustomTaskPane.Width = MinDockWidth;
                        presenceCustomTaskPane.Control.Refresh();
                    }
                    break;

                case MsoCTPDockPosition.msoCTPDockPositionRight:
                    if (presenceCustomTaskPane.Width < MinDockWidth)
                    {
                        System.Windows.Forms.SendKeys.Send("{ESC}");

                        presenceCustomTaskPane.Width = MinDockWidth;
                        presenceCustomTaskPane.Control.Refresh();
                    }
                    break;

                // Example: a floating width of 195 is above 200 - 10 = 190, so it is set to 200
                // without Escape; a width of 185 gets Escape and is then set to 200. Width and
                // height are checked separately, so both can be corrected in one call.
                case MsoCTPDockPosition.msoCTPDockPositionFloating:
                    if (presenceCustomTaskPane.Width < MinFloatWidth)
                    {
                        if (presenceCustomTaskPane.Width < (MinFloatWidth - ResizeBuffer))
                        {
                            System.Windows.Forms.SendKeys.Send("{ESC}");
                        }

                        presenceCustomTaskPane.Width = MinFloatWidth;
                        presenceCustomTaskPane.Control.Refresh();
                    }

                    if (presenceCustomTaskPane.Height < MinFloatHeight)
                    {
                        if (presenceCustomTaskPane.Height < (MinFloatHeight - ResizeBuffer))
                        {
                            System.Windows.Forms.SendKeys.Send("{ESC}");
                        }

                        presenceCustomTaskPane.Height = MinFloatHeight;
                        presenceCustomTaskPane.Control.Refresh();
                    }

                    break;
            }
        }

        /// <summary>
        /// Acts only on the first load. The native pane window can be found once the control is
        /// loaded, so the listener is attached again and the stored DockOrientation and screenData
        /// are applied.
        /// </summary>
        private void PresenceUserControlDataLoadedCompletedEvent(object sender, EventArgs e)
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (isFirstShown)
            {
                InitializeWindowListener();

                isFirstShown = false;

                if (presenceCustomTaskPane != null)
                {
                    SetCustomTaskPaneSize();
                }
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Mirrors ConnectEvents; removal with a new delegate instance works because delegate
        /// equality compares target and method.
        /// </summary>
        private void DisconnectEvents()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            presenceUserControl.DataLoadedCompletedEvent -= new DataLoadedCompletedEventHandler(PresenceUserControlDataLoadedCompletedEvent);

            presenceCustomTaskPane.DockPositionChanged -= OnPanelOrientationUpdated;
            presenceCustomTaskPane.VisibleChanged -= OnPanelOrientationClosed;

            presenceCustomTaskPane.Control.Resize -= Control_Resize;

            OILanguageManager.LanguageChanged -= OILanguageManager_LanguageChanged;

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        #endregion

        #region VIEW INTERACTION

        /// <summary>
        /// Changes only the dock position, without touching visibility; an unknown string docks the
        /// pane to the right.
        /// </summary>
        public void ShowControl(String position)
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            presenceCustomTaskPane.DockPosition = ConvertOrientationToDockPosition(position);

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Makes the pane visible before docking it, then repaints; does nothing once Deinitialize
        /// has cleared the pane.
        /// </summary>
        public void ShowPresencePaneControl(String orientation)
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (presenceCustomTaskPane != null)
            {
                presenceCustomTaskPane.Visible = true;
                presenceCustomTaskPane.DockPosition = ConvertOrientationToDockPosition(orientation);
                presenceCustomTaskPane.Control.Refresh();
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Saves the current geometry before hiding, so the saved values reflect the pane as the
        /// user last saw it; an already hidden pane is left alone and nothing is saved.
        /// </summary>
        public void HideControl()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (presenceCustomTaskPane.Visible)
            {
                SaveTaskPaneSettings();

                presenceCustomTaskPane.Visible = false;
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// The view argument is not read; only the user control's own Initialize runs.
        /// </summary>
        public void InitializeUserControl(String view)
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            ((AbstractPresenceUserControl)presenceUserControl).Initialize();

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        public void DeinitializeUserControl()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        #endregion

        #region EVENT HANDLING
        /// <summary>
        /// Language events can arrive on any thread; off the UI thread the handler queues itself
        /// with BeginInvoke and returns, so the rest always runs on the UI thread.
        /// </summary>
        private void OILanguageManager_LanguageChanged()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            if (wrappedExplorer.Manager.ThisAddIn.Controller.UIThreadAccessor.InvokeRequired)
            {
                wrappedExplorer.Manager.ThisAddIn.Controller.UIThreadAccessor.BeginInvoke(
                (System.Windows.Forms.MethodInvoker)(() => OILanguageManager_LanguageChanged()));
                return;
            }

            isLanguageChanged = true;
            bool wasCustomPaneVisible = false;
            // Visibility is captured before HideControl, because hiding would make it false.
            if (presenceCustomTaskPane != null && presenceCustomTaskPane.Visible)
            {
                wasCustomPaneVisible = presenceCustomTaskPane.Visible;
            }

            // HideControl saves and refreshes screenData from the old pane, Deinitialize removes
            // that pane, and Initialize builds a hidden one captioned in the new language. The
            // rebuilt pane therefore keeps the size the old one had when it was hidden.
            HideControl();
            Deinitialize();
            Initialize();

            if (wasCustomPaneVisible)
            {
                // Orientation and view come from the settings manager, not from the old pane, so
                // the restored pane uses the stored orientation.
                var orientation = this.wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("Orientation");
                var view = this.wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("PresenceView");
                InitializeUserControl(view);
                // Pumps pending window messages so the new pane and control can finish creating
                // their windows before they are sized and shown.
                System.Windows.Forms.Application.DoEvents();
                this.DockOrientation = orientation;
                presenceCustomTaskPane.Visible = wasCustomPaneVisible;
                // Applies the screenData captured by HideControl above, then docks the pane again
                // at the stored orientation and repaints.
                SetCustomTaskPaneSize();
                ShowPresencePaneControl(this.DockOrientation);
            }
            // The flag on the new control is reset even when the pane stays hidden.
            presenceUserControl.IsLanguageChanged = false;
            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        private void OnPanelOrientationClosed(object sender, EventArgs e)
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (PanelOrientationClosed != null)
            {
                PanelOrientationClosed(sender);
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Ignores dock changes while the pane is hidden. Otherwise it maps the new dock to its
        /// orientation text, attaches the listener for the window under the new dock, and notifies
        /// subscribers.
        /// </summary>
        private void OnPanelOrientationUpdated(object sender, EventArgs e)
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            if (presenceCustomTaskPane != null && presenceCustomTaskPane.Visible)
            {
                String orientation = ConvertDockPositionToOrientation(presenceCustomTaskPane.DockPosition);

                InitializeWindowListener();

                if (PanelOrientationUpdated != null)
                {
                    PanelOrientationUpdated(sender, orientation);
                }
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }
        #endregion
        #region INITIALIZE WINDOW LISTENER
        /// <summary>
        /// Starts only the listener matching the current dock position and does not stop the
        /// others; the handle passed in may be IntPtr.Zero if the window has not been found yet.
        /// </summary>
        private void InitializeWindowListener()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            switch (presenceCustomTaskPane.DockPosition)
            {
                case MsoCTPDockPosition.msoCTPDockPositionBottom:
                    bottomTaskPaneListener.Initialize(BottomTaskPaneHandle);
                    break;

                case MsoCTPDockPosition.msoCTPDockPositionFloating:
                    floatingTaskPaneListener.Initialize(FloatingTaskPaneHandle);
                    break;

                case MsoCTPDockPosition.msoCTPDockPositionLeft:
                    leftTaskPaneListener.Initialize(LeftTaskPaneHandle);
                    break;

                case MsoCTPDockPosition.msoCTPDockPositionRight:
                    rightTaskPaneListener.Initialize(RightTaskPaneHandle);
                    break;

                case MsoCTPDockPosition.msoCTPDockPositionTop:
                    topTaskPaneListener.Initialize(TopTaskPaneHandle);
                    break;
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
        }

        #endregion

        #region CONVERT ORIENTATION
        /// <summary>
        /// Inverse of ConvertOrientationToDockPosition; returns null for a value outside the five
        /// known positions.
        /// </summary>
        private String ConvertDockPositionToOrientation(MsoCTPDockPosition dockPosition)
        {
            switch (dockPosition)
            {
                case MsoCTPDockPosition.msoCTPDockPositionBottom:
                    return "BOTTOM";
                case MsoCTPDockPosition.msoCTPDockPositionFloating:
                    return "FLOATING";
                case MsoCTPDockPosition.msoCTPDockPositionLeft:
                    return "LEFT";
                case MsoCTPDockPosition.msoCTPDockPositionRight:
                    return "RIGHT";
                case MsoCTPDockPosition.msoCTPDockPositionTop:
                    return "TOP";
            }

            return null;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "right" or null falls through to the right
        /// dock.
        /// </summary>
        private MsoCTPDockPosition ConvertOrientationToDockPosition(String orientation)
        {
            switch (orientation)
            {
                case "BOTTOM":
                    return MsoCTPDockPosition.msoCTPDockPositionBottom;
                case "FLOATING":
                    return MsoCTPDockPosition.msoCTPDockPositionFloating;
                case "LEFT":
                    return MsoCTPDockPosition.msoCTPDockPositionLeft;
                case "RIGHT":
                    return MsoCTPDockPosition.msoCTPDockPositionRight;
                case "TOP":
                    return MsoCTPDockPosition.msoCTPDockPositionTop;
            }

            //No Orientation passes set it to right. (By Default)
            return MsoCTPDockPosition.msoCTPDockPositionRight;
        }

        #endregion

        #region SCREEN DATA

        /// <summary>
        /// Builds a new object and leaves the screenData field unchanged. Width and height default
        /// to 600 and 300 when the stored text does not parse. Only when both stored positions are
        /// "NOTSET" is the pane centred on the explorer: with an explorer of 1280x800 and default
        /// size, XPos = (1280 - 600) / 2 = 340 and YPos = (800 - 300) / 2 = 250.
        /// </summary>
        public PanelScreenData GetPanelScreenData()
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());

            PanelScreenData screenData = new PanelScreenData();

            try
            {
                String xpos = wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("PresenceXPos");
                String ypos = wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("PresenceYPos");
                const String InvalidSetting = "NOTSET";
                screenData.Width = ParseIntegerValue(wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("PresenceWidth"), 600);
                screenData.Height = ParseIntegerValue(wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.GetData("PresenceHeight"), 300);

                if (xpos == InvalidSetting && ypos == InvalidSetting)
                {
                    screenData.YPos = (wrappedExplorer.Explorer.Height - screenData.Height) / 2;
                    screenData.XPos = (wrappedExplorer.Explorer.Width - screenData.Width) / 2;
                }
                else
                {
                    // With only one position set, the other "NOTSET" value fails to parse and
                    // becomes 20.
                    screenData.XPos = ParseIntegerValue(xpos, 20);
                    screenData.YPos = ParseIntegerValue(ypos, 20);
                }

            }
            catch (System.Exception ex)
            {
                Logger.DebugLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex);
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
            return screenData;
        }

        /// <summary>
        /// Returns defaultValue for null, empty or non-numeric text; any value int.TryParse
        /// accepts, including negatives, is used as is.
        /// </summary>
        private static int ParseIntegerValue(String dataString, int defaultValue)
        {
            Logger.DebugLog.Instance.Enter(System.Reflection.MethodBase.GetCurrentMethod());
            int returnValue = defaultValue;

            int val;
            if (int.TryParse(dataString, out val))
            {
                returnValue = val;
            }

            Logger.DebugLog.Instance.Exit(System.Reflection.MethodBase.GetCurrentMethod());
            return returnValue;
        }

        /// <summary>
        /// Shows and docks the pane at DockOrientation first, because which dimensions can be set
        /// depends on the resulting dock. Width is applied unless docked top or bottom, height
        /// unless docked left or right, so a floating pane gets both. A floating pane is also moved
        /// with MoveWindow to screenData's position, for example (340, 250) with size 600x300.
        /// </summary>
        private void SetCustomTaskPaneSize()
        {
            presenceCustomTaskPane.Visible = true;
            presenceCustomTaskPane.DockPosition = ConvertOrientationToDockPosition(DockOrientation);
            presenceCustomTaskPane.Control.Refresh();

            if (presenceCustomTaskPane.DockPosition != MsoCTPDockPosition.msoCTPDockPositionTop && presenceCustomTaskPane.DockPosition != MsoCTPDockPosition.msoCTPDockPositionBottom)
            {
                presenceCustomTaskPane.Width = screenData.Width;
            }

            if (presenceCustomTaskPane.DockPosition != MsoCTPDockPosition.msoCTPDockPositionLeft && presenceCustomTaskPane.DockPosition != MsoCTPDockPosition.msoCTPDockPositionRight)
            {
                presenceCustomTaskPane.Height = screenData.Height;
            }

            if (presenceCustomTaskPane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionFloating)
            {
                UnsafeNativeMethods.MoveWindow(PresenceCustomTaskPaneHandle, screenData.XPos, screenData.YPos, screenData.Width, screenData.Height, true);
            }
        }

        /// <summary>
        /// Writes the pane's current screen position and size as strings under the same keys
        /// GetPanelScreenData reads, then saves the settings. A pane reporting zero width or height
        /// is skipped so it cannot overwrite good values.
        /// </summary>
        private void SaveTaskPaneSettings()
        {
            try
            {
                var panelData = GetPresencePaneDimension();

                if (panelData != null && panelData.Height > 0 && panelData.Width > 0)
                {
                    wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("PresenceXPos", panelData.XPos.ToString());
                    wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("PresenceYPos", panelData.YPos.ToString());
                    wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("PresenceWidth", panelData.Width.ToString());
                    wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.SetData("PresenceHeight", panelData.Height.ToString());

                    wrappedExplorer.Manager.ThisAddIn.Controller.SettingsManager.Save();
                }

            }
            catch (System.Exception ex)
            {
                Logger.ErrorLog.Instance.Error(System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex);
            }
        }

        #endregion

        #endregion
    }
}
