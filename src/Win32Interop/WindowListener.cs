using System;
using System.Windows.Forms;

namespace Lorvolin.CA.OutlookIntegrationCommon.Win32Interop
{
    /// <summary>
    /// Listens to one native window, such as the presence pane's window at its dock position.
    /// </summary>
    public class WindowListener : NativeWindow
    {
        /// <summary>
        /// Listens to the window instead of the one before; a zero handle listens to none.
        /// </summary>
        public void Initialize(IntPtr handle)
        {
            Deinitialize();
            if (handle != IntPtr.Zero)
            {
                AssignHandle(handle);
            }
        }

        public void Deinitialize()
        {
            if (Handle != IntPtr.Zero)
            {
                ReleaseHandle();
            }
        }
    }
}
