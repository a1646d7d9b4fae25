using System;

namespace BRINENOR.Common.Models
{
    /// <summary>
    /// Bit values, so several ethnicities can be combined in one value; new members need the next
    /// free power of two.
    /// </summary>
    [Flags]
    public enum Ethnicity
    {
        None = 0,

        Caucasian = 1,
        Arab = 2,
        Asian = 4,
        Hispanic = 8,
        African = 16,
        Others = 32
    }

    /// <summary>
    /// Not a flags enum, yet HasPendingStar is HasStar shifted left by one, which is 16, so it sits
    /// apart from the sequential codes 0 to 8.
    /// </summary>
    public enum MatchSearchStatus
    {
        OK = 0,
        NoUserProfile = 1,
        NoMatchCriteria = 2,
        NotInValidZone = 3,
        MaxMatches = 4,
        InQuarantine = 5,
        InvalidUserProfile = 6,

        NewMessages = 7,
        HasStar = 8,

        HasPendingStar = HasStar << 1,
    }

    /// <summary>
    /// Flags: several notifications can be set at once, each needing its own power of two.
    /// </summary>
    [Flags]
    public enum Notification
    {
        /// <summary>
        /// No Notifications are on.
        /// </summary>
        No_Notifications = 0,
        /// <summary>
        /// A chat message has been recieved.
        /// </summary>
        NewMessages = 1,
        /// <summary>
        /// A new heart has been recieved.
        /// </summary>
        ReceivedHeart = 2,
        /// <summary>
        /// Someone has send back your heart.
        /// </summary>
        SendHeartAgain = 4,
        /// <summary>
        /// Its time to search again,
        /// </summary>
        ReadySearchAgain = 8,
        /// <summary>
        /// There are new members in the system.
        /// </summary>
        NewMembers = 16,
        /// <summary>
        /// A new zone is available.
        /// </summary>
        NewZoneReady = 32,
        /// <summary>
        /// So far a match has unmatched.
        /// </summary>
        PersonUnmatched = 64,
        /// <summary>
        /// There is a new admin message.
        /// </summary>
        NewAdminMessage = 128,

        /// <summary>
        /// There is a new admin chat message.
        /// </summary>
        NewAdminChatMessage = 256

    }

    public enum RelationshipStatus
    {
        Unknown = 0,

        Single,
        InRelationship,
        Engaged,
        Married,

        #region Obsolete
        /// <summary>
        /// The obsolete members keep their places after Married so that stored numbers for the
        /// current statuses stay the same.
        /// </summary>
        [Obsolete("Old value from FB")]
        ItsComplicated,
        [Obsolete("Old value from FB")]
        InCivilUnion,
        [Obsolete("Old value from FB")]
        InDomesticPartnership,
        [Obsolete("Old value from FB")]
        InOpenRelationship,
        [Obsolete("Old value from FB")]
        Separated,
        [Obsolete("Old value from FB")]
        Divorced,
        [Obsolete("Old value from FB")]
        Widowed,
        #endregion Obsolete
    }

    /// <summary>
    /// Each missing item is a separate bit, so Valid means no bit is set; bit 0 (value 1) is never
    /// used.
    /// </summary>
    [Flags]
    public enum UserProfileStatus
    {
        /// <summary>
        /// Everything is OK
        /// </summary>
        Valid = 0,

        SdDataMissing = 1 << 1,

        #region From FB
        FirstName_Missing = 1 << 2,
        BirthDate_Missing = 1 << 3,

        Profile_Picture_Missing = 1 << 4,
        Picture_Missing = 1 << 5,

        Gender_Missing = 1 << 6,
        Relationship_Status_Missing = 1 << 7,

        Video_Missing = 1 << 8,
        #endregion From FB


        #region From BRINENOR
        SD_Profile_Height_Missing = 1 << 9,
        SD_Profile_Etnicity_Missing = 1 << 10,
        SD_Profile_Zone_Missing = 1 << 11,
        #endregion From BRINENOR

        #region Match Criteria
        MatchCriteriaMissing = 1 << 12,
        MatchCriteria_Etnicity_Missing = 1 << 13,
        MatchCriteria_MaxAge_Missing = 1 << 14,
        MatchCriteria_MinAge_Missing = 1 << 15,
        MatchCriteria_MinHeight_Missing = 1 << 16,
        MatchCriteria_MaxHeight_Missing = 1 << 17,
        MatchCriteria_Distance_Missing = 1 << 18,
        #endregion Match Criteria

        SD_Profile_Purpose_Missing = 1 << 19,
        SD_Profile_Description_Missing = 1 << 20,
        SD_Profile_Profession_Missing = 1 << 21,

        SD_Profile_Home_Address_Missing = 1 << 22,
        SD_Profile_Home_Country_Missing = 1 << 23,

        MatchCriteria_Civil_Status_Missing = 1 << 24
    }
}

namespace BRINENOR.Common.Models.Enums
{
    /// <summary>
    /// Bit values allow several statuses in one criterion; Unknown is zero, so it means none is
    /// selected.
    /// </summary>
    [Flags]
    public enum CivilStatus
    {
        Unknown = 0,
        Single = 1 << 0,
        InRelationship = 1 << 1,
        Engaged = 1 << 2,
        Married = 1 << 3,
    }
}
