using System;

namespace Lorvolin.CA.OutlookIntegrationDataContracts
{
    /// <summary>
    /// State of a call as the phone-system server reports it.
    /// </summary>
    public class CallControlInfo
    {
        public string CallId { get; set; }

        public string CallStatus { get; set; }

        /// <summary>
        /// Set when the server gave the call a new id, so the update replaces a tracked call
        /// whatever its id.
        /// </summary>
        public bool IsCallIdChanged { get; set; }

        /// <summary>
        /// Returns 0 when no member differs from the other's.
        /// </summary>
        public int CompareTo(CallControlInfo callControlInfo)
        {
            if (callControlInfo == null)
            {
                return 1;
            }
            int result = string.CompareOrdinal(CallId, callControlInfo.CallId);
            if (result == 0)
            {
                result = string.CompareOrdinal(CallStatus, callControlInfo.CallStatus);
            }
            if (result == 0)
            {
                result = IsCallIdChanged.CompareTo(callControlInfo.IsCallIdChanged);
            }
            return result;
        }
    }

    /// <summary>
    /// One extension of the presence list.
    /// </summary>
    public class PresenceInfo
    {
        public string Extension { get; set; }

        public string Name { get; set; }

        public string Status { get; set; }
    }
}
