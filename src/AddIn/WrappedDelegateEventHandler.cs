using System;

namespace Lorvolin.CA.OutlookIntegrationCommon.AddIn
{
    /// <summary>
    /// Raised by a wrapped Outlook window; id identifies the wrapper.
    /// </summary>
    public delegate void WrappedDelegateEventHandler(Guid id);
}
