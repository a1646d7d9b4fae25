namespace BRINENOR.Common.DAL
{
    /// <summary>
    /// <para>These are the return codes that are used by the server, keep them broad and explanatory.</para>
    /// <para>Please try to use as broad return code as possible instead of making a more detailed code.</para>
    /// <para>If you in the end find that you need more detailed codes. There is a mechanism with nested Switch statement that enables you to take care of them aswell.</para>
    /// <note>Once done or a substantial part done please update the EnumMapper.</note>
    /// </summary>
    public enum UserProfileReplies
    {
        /// <summary>
        /// Implicit values follow declaration order, so new codes must be appended to keep both
        /// client and server numbers equal.
        /// </summary>
        OK,
        AccessDenied,
        StarAlreadySent,
        StarAlreadyReceived,
        RejectedOwnMaxMatches,
        RejectedByOtherPerson,
        RejectedPendingMatch,
        RejectedPendingStar,
        OtherUserNotExist,
        MatchAlreadyExists,
        RejectedOtherMaxMatches,
        NotFound,
        NoStarReceived,
        RejectedOtherAlreadyStar,
        StarAlreadyExists,
    }
}
