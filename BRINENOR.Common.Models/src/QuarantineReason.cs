using System;

namespace BRINENOR.Common.Models
{
    /// <summary>
    /// Gaps are deliberate between 2, 16 and 1 &lt;&lt; 24; each reason is its own bit so several
    /// can be held at once.
    /// </summary>
    [Flags]
    public enum QuarantineReason
    {
        None = 0,
        /// <summary>
        /// User have rejected after an accepted match.
        /// </summary>
        Reject_Accepted_Match = 1,
        /// <summary>
        /// User have not send chat message before timeout.
        /// </summary>
        Matched_Missing_Chat_Message = 2,
        /// <summary>
        /// User have not send reply chat message before timeout.
        /// </summary>
        Matched_Missing_Chat_Reply_Message = 1 << 4,
        /// <summary>
        /// Used by the operator to block a guilty user.
        /// </summary>
        Suspended_By_Operator = 1 << 24,
    }
}
