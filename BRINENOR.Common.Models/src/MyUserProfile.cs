namespace BRINENOR.Common.Models
{
	using System;
    using System.Collections.Generic;
    using BRINENOR.Common.Models.Enums;

    /// <summary>
    /// Holds information about the respondents own user profile.
    /// </summary>
    public class MyUserProfile
    {
        /// <summary>
        /// Fields that must all be cleared in UserProfileStatus for IsProfileValid.
        /// Relationship_Status_Missing appears twice, which has no effect on the check.
        /// </summary>
        public static readonly List<UserProfileStatus> ProfileFlags =
            new List<UserProfileStatus>
            {
                UserProfileStatus.FirstName_Missing,
                UserProfileStatus.BirthDate_Missing,
                UserProfileStatus.Picture_Missing,
                UserProfileStatus.Gender_Missing,
                UserProfileStatus.Video_Missing,
                UserProfileStatus.SD_Profile_Height_Missing,
                UserProfileStatus.SD_Profile_Etnicity_Missing,
                UserProfileStatus.SD_Profile_Zone_Missing,
                UserProfileStatus.SD_Profile_Purpose_Missing,
                UserProfileStatus.SD_Profile_Description_Missing,
                UserProfileStatus.Relationship_Status_Missing,
                UserProfileStatus.SD_Profile_Profession_Missing,
                UserProfileStatus.SD_Profile_Home_Address_Missing,
                UserProfileStatus.SD_Profile_Home_Country_Missing,                
                UserProfileStatus.Relationship_Status_Missing,
            };

        /// <summary>
        /// Missing-criteria flags checked by AreMatchCriteriasValid.
        /// </summary>
        public static readonly List<UserProfileStatus> MatchCriteriaFlags =
            new List<UserProfileStatus>
            {
                UserProfileStatus.MatchCriteriaMissing,
                UserProfileStatus.MatchCriteria_Etnicity_Missing,
                UserProfileStatus.MatchCriteria_MaxAge_Missing,
                UserProfileStatus.MatchCriteria_MinAge_Missing,
                UserProfileStatus.MatchCriteria_MinHeight_Missing,
                UserProfileStatus.MatchCriteria_MaxHeight_Missing,
                UserProfileStatus.MatchCriteria_Distance_Missing,
                UserProfileStatus.MatchCriteria_Civil_Status_Missing,
            };

        /// <summary>
        /// Flags that mean a new Facebook login is needed, checked by
        /// AreFacebookLoginRequiredFlagsValid.
        /// </summary>
        public static readonly List<UserProfileStatus> FacebookReloginNeededFlags =
            new List<UserProfileStatus>
            {
                UserProfileStatus.Profile_Picture_Missing,
            };

        public MyUserProfile()
        {
            this.HeightUnit = DistanceUnit.Metric;
            this.DistanceUnit = DistanceUnit.Metric;
        }

        /// <summary>
        /// Get or sets the UserProfile Id. 
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the respondents first name.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the respondents gender.
        /// </summary>
        public Genders? Gender { get; set; }

        /// <summary>
        /// Gets the age. Returns 99 (of BirthDate is not set).
        /// </summary>
        public int Age
        {
            get
            {
                if (!this.BirthDate.HasValue)
                {
                    return 99;
                }

                DateTime now = DateTime.Now;
                int age = now.Year - this.BirthDate.Value.Year;
                if (now.Month < this.BirthDate.Value.Month || (now.Month == this.BirthDate.Value.Month && now.Day < this.BirthDate.Value.Day))
                {
                    age--;
                }

                return age;
            }
        }

        /// <summary>
        /// Gets or sets the respondents date of birth.
        /// </summary>
        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// Gets or sets the respondents height in centimeters (or whatever is specified by HeightUnit).
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the respondents email address.
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the respondents address.
        /// </summary>
        public string HomeAddress { get; set; }

        /// <summary>
        /// Gets or sets the respondents home country (e.g. Italy).
        /// </summary>
        public string HomeCountry { get; set; }

        /// <summary>
        /// Gets or sets the respondents country code (e.g. IT).
        /// </summary>
        public string HomeCountryCode { get; set; }

        /// <summary>
        /// Gets or sets the expiration date of the subscription.
        /// </summary>
        /// <remarks>Note: The expiration date is always set in UTC.</remarks>
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Gets or sets the respondents ethnicity.
        /// </summary>
        public Ethnicity Ethnicity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the respondent drinks alcohol.
        /// </summary>
        public bool DrinksAlcohol { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the respondent smokes.
        /// </summary>
        public bool Smokes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the respondent has an animal allergy.
        /// </summary>
        public bool HasAnimalAllergy { get; set; }

        public string FacebookUserId { get; set; }
        public RelationshipStatus RelationshipStatus { get; set; }

        /// <summary>
        /// Gets or sets the URL for this persons profile picture.
        /// </summary>
        public string ProfilePictureUrl { get; set; }
        public string Profession { get; set; }
        public string Description { get; set; }
        public Purpose Purpose { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of the Instagram account owned by the resondent persons.
        /// </summary>
        public string InstagramAccount { get; set; }

        public virtual UserProfileStatus UserProfileStatus { get; set; }

        public TimeSpan? QuarantineTimeLeft { get; set; }

        public QuarantineReason? QuaranteneReason { get; set; }

        public Notification NotificationSettings { get; set; }

        /// <summary>
        /// Language is optional.
        /// </summary>
        public string LanguageId { get; set; }

        /// <summary>
        /// Optional, but mostly for debug uses (no stable language name)
        /// </summary>
        public string LanguageName { get; set; }

        /// <summary>
        /// If true, then respondent user may send stars.
        /// </summary>
        public bool MaySendStar { get; set; }

        /// <summary>
        /// If true, then respondent user may click "match" for other persons.
        /// </summary>
        public bool MaySendMatchRequest { get; set; }

        /// <summary>
        /// Unit to be used for displaying or requesting height.
        /// </summary>
        public DistanceUnit HeightUnit { get; set; }

        /// <summary>
        /// Unit to be used for displaying or requesting distance.
        /// </summary>
        public DistanceUnit DistanceUnit { get; set; }

        /// <summary>
        /// Gets a value indicating whether this UserProfile is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Only an exact Valid status counts, while the FlagsValidCheck checks only look at
                // their own bits.
                return this.UserProfileStatus == UserProfileStatus.Valid;
            }
        }

        public virtual bool IsProfileValid
        {
            get
            {
                return this.FlagsValidCheck(ProfileFlags);
            }
        }

        public bool AreMatchCriteriasValid
        {
            get
            {
                return this.FlagsValidCheck(MatchCriteriaFlags);
            }
        }

        public bool AreFacebookLoginRequiredFlagsValid
        {
            get
            {
                return this.FlagsValidCheck(FacebookReloginNeededFlags);
            }
        }

        public bool IsLookingForLove
        {
            get
            {
                // Purpose is a flag set, so the three IsLookingFor properties can be true
                // together.
                return this.Purpose.HasFlag(Purpose.Love);
            }

            set
            {
                SetPurpose(value, Purpose.Love);
            }
        }

        public bool IsLookingForFriends
        {
            get
            {
                return this.Purpose.HasFlag(Purpose.Friendship);
            }

            set
            {
                SetPurpose(value, Purpose.Friendship);
            }
        }

        public bool IsLookingForBusiness
        {
            get
            {
                return this.Purpose.HasFlag(Purpose.Business);
            }

            set
            {
                SetPurpose(value, Purpose.Business);
            }
        }

		public bool HasValidSubscription
		{
			get
			{
                // ExpirationDate is in UTC, so it is compared with UTC now. A subscription still
                // counts as valid at the exact expiry instant.
                DateTime? result = this.ExpirationDate;
                DateTime current = DateTime.Now.ToUniversalTime();

                return (result.HasValue && (result.GetValueOrDefault() >= current));
			}
		}

        public int UnreadAdminMessages { get; set; }

        public int UnreadMatchMessages { get; set; }

        private void SetPurpose(bool value, Purpose flag)
        {
            if (value)
            {
                this.Purpose |= flag;
            }
            else
            {
                this.Purpose &= ~flag;
            }
        }

        /// <summary>
        /// Returns true when none of the given flags is set. An empty list gives true.
        /// </summary>
        private bool FlagsValidCheck(List<UserProfileStatus> flags)
        {
            foreach (UserProfileStatus flagitem in flags)
            {
                // Each flag is tested on its own bits, so other status bits do not affect the
                // result.
                if ((this.UserProfileStatus & flagitem) != 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
