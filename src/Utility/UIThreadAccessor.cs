using System.Windows.Forms;

namespace Lorvolin.CA.OutlookIntegrationCommon.Utility
{
    /// <summary>
    /// A control made on the UI thread at start-up, through which other threads reach that thread.
    /// </summary>
    public class UIThreadAccessor : Control
    {
        public UIThreadAccessor()
        {
            CreateHandle();
        }
    }
}
