/*
 * A read-only settings contract covering video length bounds, software validity, chat and star
 * timeouts, zone limits and quarantine durations. Implementations supply all the values, and
 * nothing here checks that each minimum stays below its maximum.
 */
using System;

namespace BRINENOR.Common.Models
{
    public interface IConfiguration
    {
        bool IsProduction { get; }

        TimeSpan MaximumVideoLength { get; }
        TimeSpan MinimumVideoLength { get; }

        TimeSpan MinimumOptionalVideoLength { get; }
        TimeSpan MaximumOptionalVideoLength { get; }
        bool NewSoftwareAvailable { get; }
        string SlotName { get; }
        /// <summary>
        /// Nullable, so an implementation can report no end date.
        /// </summary>
        DateTime? SoftwareValidUntil { get; }
        TimeSpan MatchChatTimeoutTime { get; }
        int FirstMessageMinimunLength { get; }
        TimeSpan ZoneActivationDelay { get; }
        int MaxZones { get; }
        int MaxZoneRadius { get; }
        TimeSpan MatchChatReplyTimeoutTime { get; }
     
        TimeSpan QuarantineTimeUnmatch { get; }
        TimeSpan QuarantineTimeMatchNoChat { get; }

        TimeSpan StarTimeoutTime { get; }
    }
}
