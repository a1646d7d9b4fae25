/*
 * Tests the derived properties of MyUserProfile and MatchCriteria: status bits split into separate
 * validity groups, age from birth date, purpose flags built from booleans, subscription expiry,
 * distance conversions, and the nullable civil status behind its wrapper. Each test builds a fresh
 * object, changes inputs and asserts the derived values.
 */
using System;
using BRINENOR.Common.Models;
using BRINENOR.Common.Models.Enums;
using Xunit;

namespace BRINENOR.Tests.Models
{
    public class ProfileAndCriteriaTests
    {
        [Fact]
        public void ValidityFlagsLookOnlyAtTheirOwnBits()
        {
            // A single match-criteria bit makes IsValid and AreMatchCriteriasValid false but
            // leaves the profile and Facebook-login groups valid, so each group reads only its own
            // bits.
            var profile = new MyUserProfile { UserProfileStatus = UserProfileStatus.MatchCriteria_MaxAge_Missing };
            Assert.False(profile.IsValid);
            Assert.True(profile.IsProfileValid);
            Assert.False(profile.AreMatchCriteriasValid);
            Assert.True(profile.AreFacebookLoginRequiredFlagsValid);

            // Both bits count against the profile group, and at least one of them also belongs to
            // the Facebook-login group.
            profile.UserProfileStatus = UserProfileStatus.Profile_Picture_Missing | UserProfileStatus.Video_Missing;
            Assert.False(profile.IsProfileValid);
            Assert.True(profile.AreMatchCriteriasValid);
            Assert.False(profile.AreFacebookLoginRequiredFlagsValid);

            profile.UserProfileStatus = UserProfileStatus.Valid;
            Assert.True(profile.IsValid);
        }

        [Fact]
        public void AgeCountsOnlyPassedBirthdaysAndDefaultsTo99()
        {
            var profile = new MyUserProfile();
            // With no birth date set, Age falls back to 99.
            Assert.Equal(99, profile.Age);

            var today = DateTime.Now.Date;
            profile.BirthDate = today.AddYears(-30);
            Assert.Equal(30, profile.Age);
            // One day short of thirty years means this year's birthday has not come yet, so the
            // age stays 29.
            profile.BirthDate = today.AddYears(-30).AddDays(1);
            Assert.Equal(29, profile.Age);
        }

        [Fact]
        public void PurposesAreIndependentFlags()
        {
            var profile = new MyUserProfile { IsLookingForLove = true, IsLookingForBusiness = true };
            Assert.Equal(Purpose.Love | Purpose.Business, profile.Purpose);
            Assert.False(profile.IsLookingForFriends);

            profile.IsLookingForLove = false;
            Assert.Equal(Purpose.Business, profile.Purpose);
        }

        [Fact]
        public void SubscriptionIsValidUntilExpiry()
        {
            var profile = new MyUserProfile();
            Assert.False(profile.HasValidSubscription);
            // The five-minute margin on either side keeps the comparison with the current UTC time
            // clear of the test's own run time.
            profile.ExpirationDate = DateTime.UtcNow.AddMinutes(5);
            Assert.True(profile.HasValidSubscription);
            profile.ExpirationDate = DateTime.UtcNow.AddMinutes(-5);
            Assert.False(profile.HasValidSubscription);
        }

        [Fact]
        public void DistanceConversions()
        {
            // MaximumDistance holds metres, so 25000 reads as 25.0 km, and 10 miles stores 16090,
            // which reads back as exactly 10.0.
            var criteria = new MatchCriteria { MaximumDistance = 25000 };
            Assert.Equal(25.0, criteria.MaximumDistanceKm);

            criteria.MaximumDistanceKm = 2.5;
            Assert.Equal(2500, criteria.MaximumDistance);

            criteria.MaximumDistanceMiles = 10;
            Assert.Equal(16090, criteria.MaximumDistance);
            Assert.Equal(10.0, criteria.MaximumDistanceMiles);

            // 0.0004 km is 0.4 m, which is stored as 0.
            criteria.MaximumDistanceKm = 0.0004;
            Assert.Equal(0, criteria.MaximumDistance);
        }

        [Fact]
        public void CivilStatusWrapperMapsUnknownToNull()
        {
            var criteria = new MatchCriteria();
            // A fresh criteria object reports Unknown through the wrapper. Setting Unknown stores
            // null in CivilStatus, while combined flags pass through unchanged.
            Assert.Equal(CivilStatus.Unknown, criteria.CivilStatusWrapper);

            criteria.CivilStatusWrapper = CivilStatus.Single | CivilStatus.Engaged;
            Assert.Equal(CivilStatus.Single | CivilStatus.Engaged, criteria.CivilStatus);

            criteria.CivilStatusWrapper = CivilStatus.Unknown;
            Assert.Null(criteria.CivilStatus);
        }
    }
}
