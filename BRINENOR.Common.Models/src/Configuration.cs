/*
 * Holds the app's settings as plain settable properties behind IConfiguration, with no checks or
 * defaults of its own: each TimeSpan starts at zero, each int at 0 and each bool at false until
 * something sets it.
 */
namespace BRINENOR.Common.Models
{
	using System;

    public class Configuration : IConfiguration
    {
        public bool IsProduction { get; set; }
        public TimeSpan MaximumVideoLength { get; set; }
        public TimeSpan MinimumVideoLength { get; set; }
        public TimeSpan MinimumOptionalVideoLength { get; set; }
        public TimeSpan MaximumOptionalVideoLength { get; set; }
        public bool NewSoftwareAvailable { get; set; }
        public string SlotName { get; set; }
        /// <summary>
        /// Nullable, unlike the other values, so it can be left without any date at all.
        /// </summary>
        public DateTime? SoftwareValidUntil { get; set; }
        public TimeSpan MatchChatTimeoutTime { get; set; }
        public int FirstMessageMinimunLength { get; set; }
        public TimeSpan ZoneActivationDelay { get; set; }
        public int MaxZones { get; set; }
        public int MaxZoneRadius { get; set; }
        public TimeSpan MatchChatReplyTimeoutTime { get; set; }
        public TimeSpan QuarantineTimeUnmatch { get; set; }
        public TimeSpan QuarantineTimeMatchNoChat { get; set; }
        public TimeSpan StarTimeoutTime { get; set; }
    }
}
