/*
 * Shared delegates, the pane's position and size record, and the view contract and base class for
 * the presence panel. AbstractPresenceUserControl requires an Initialize override.
 * IPresencePanelView exposes the language-change flag, the data-loaded event and Deinitialize.
 */
using System;

namespace Lorvolin.CA.OutlookIntegrationCommon.PresencePanel
{
    public delegate void DataLoadedCompletedEventHandler(object sender, EventArgs e);

    public delegate void PanelOrientationChangedEventHandler(object sender, string orientation);

    public delegate void PanelOrientationClosedEventHandler(object sender);

    /// <summary>
    /// Position and size of the presence pane.
    /// </summary>
    public class PanelScreenData
    {
        public int XPos { get; set; }

        public int YPos { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }

    public interface IPresencePanelView
    {
        bool IsLanguageChanged { get; set; }

        /// <summary>
        /// Raised when the filled view is first shown.
        /// </summary>
        event DataLoadedCompletedEventHandler DataLoadedCompletedEvent;

        void Deinitialize();
    }

    public abstract class AbstractPresenceUserControl : System.Windows.Forms.UserControl
    {
        public abstract void Initialize();
    }
}
