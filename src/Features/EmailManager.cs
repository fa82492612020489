/*
 * Holds one AttachmentManager, created with the manager and fixed afterwards, so callers share
 * that instance through this object.
 */
using Lorvolin.CA.OutlookIntegrationCommon.Features.NS1000;

namespace Lorvolin.CA.OutlookIntegrationCommon.Features
{
    public class EmailManager
    {
        public EmailManager()
        {
            AttachmentManager = new AttachmentManager();
        }

        public AttachmentManager AttachmentManager { get; private set; }
    }
}
