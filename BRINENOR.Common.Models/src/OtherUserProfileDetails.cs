/*
 * Plain data types for other users' profiles and the lists that hold them, info messages, Facebook
 * pictures and videos, app store products and receipts, and debug log details. None of them has
 * any logic. The list properties have no initializer, so they stay null until set rather than
 * empty.
 */
namespace BRINENOR.Common.Models
{
	using System;
    using System.Collections.Generic;

    /// <summary>
    /// What the user sees of another user's profile.
    /// </summary>
    public class OtherUserProfileDetails
    {
        public string Id { get; set; }

        public string FirstName { get; set; }

        public int Age { get; set; }

        /// <summary>
        /// Nullable, so a profile may carry no gender at all.
        /// </summary>
        public Genders? Gender { get; set; }

        public int Height { get; set; }

        public string Description { get; set; }

        public string Profession { get; set; }

        public Purpose Purpose { get; set; }

        public string ProfilePictureUrl { get; set; }

        public double Distance { get; set; }
    }

    public class MyMatches
    {
        public List<OtherUserProfileDetails> MatchList { get; set; }
    }

    public class MatchSearchResult
    {
        public MatchSearchStatus MatchSearchStatus { get; set; }

        public List<OtherUserProfileDetails> Profiles { get; set; }
    }

    public class InfoMessage
    {
        public string Id { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Both bounds are nullable, so a message may have an open start, an open end or both.
        /// </summary>
        public DateTimeOffset? ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }
    }

    public class FacebookPicture
    {
        public string Id { get; set; }

        public string Link { get; set; }

        public string Thumbnail { get; set; }
    }

    /// <summary>
    /// A video adds only its Length to the picture fields, so each item in Videos carries Id, Link
    /// and Thumbnail as well.
    /// </summary>
    public class FacebookMultimedia : FacebookPicture
    {
        public TimeSpan Length { get; set; }
    }

    public class ImagesAndVideos
    {
        public List<FacebookPicture> Images { get; set; }

        public List<FacebookMultimedia> Videos { get; set; }
    }

    /// <summary>
    /// A subscription product that the app store offers.
    /// </summary>
    public class IAPSubscriptionInfo
    {
        public string ProductId { get; set; }

        public string Name { get; set; }

        public int Months { get; set; }
    }

    /// <summary>
    /// A purchase receipt from the app store, sent to the server to be verified.
    /// </summary>
    public class IAPReceipt
    {
        public IAPType Platform { get; set; }

        public string ProductId { get; set; }

        public string TransactionId { get; set; }

        public string Receipt { get; set; }
    }

    public class DebugLogInfo
    {
        public string Activity { get; set; }

        public string AppVersion { get; set; }

        public string CallingDevice { get; set; }
    }
}
