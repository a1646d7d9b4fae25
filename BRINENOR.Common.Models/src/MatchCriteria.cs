/*
 * Holds the filters a user sets for matching other profiles. Nullable civil status is exposed to
 * binding through CivilStatusWrapper, which maps null to Unknown and back. The distance range is
 * stored as whole numbers, and MaximumDistance can also be read and written in kilometres or miles
 * through converting properties. Static getters supply fixed age and height limits.
 */
namespace BRINENOR.Common.Models
{
	using BRINENOR.Common.Models.Enums;

    public class MatchCriteria
    {
        public int MinimumAge { get; set; }

        public int? MaximumAge { get; set; }

        public int? MinimumHeight { get; set; }

        public int? MaximumHeight { get; set; }

        public int MinimumDistance { get; set; }

        public int MaximumDistance { get; set; }

        public Genders Gender { get; set; }

        public bool MustHaveCar { get; set; }

        public bool MustHaveBoat { get; set; }

        public bool MayDrinkAlcohol { get; set; }

        public bool MaySmoke { get; set; }

        public bool MayHaveAnimalAllergy { get; set; }

        public Ethnicity Ethnicity { get; set; }

        public BRINENOR.Common.Models.Enums.CivilStatus? CivilStatus { get; set; }

        /// <summary>
        /// Wrapper for making nullable CivilStatus value bindable
        /// </summary>
        public BRINENOR.Common.Models.Enums.CivilStatus CivilStatusWrapper
        {
            get
            {
                // Null reads as Unknown, so a binding always gets a concrete value.
                if (CivilStatus.HasValue)
                {
                    return CivilStatus.Value;
                }

                return BRINENOR.Common.Models.Enums.CivilStatus.Unknown;
            }

            set
            {
                // Unknown is written back as null, so reading and then writing Unknown leaves
                // CivilStatus unset.
                if (value == BRINENOR.Common.Models.Enums.CivilStatus.Unknown)
                {
                    CivilStatus = null;                    
                }
                else
                {
                    CivilStatus = value;
                }
            }
        }

        public static int Limit_Maximum_Age
        {
            get
            {
                return 150;
            }
        }

        public static int Limit_Minimum_Height
        {
            get
            {
                return 80;
            }
        }

        public static int Limit_Maximum_Height
        {
            get
            {
                return 300;
            }
        }

        public double MaximumDistanceKm
        {
            get
            {
                // MaximumDistance counts thousandths of a kilometre, so 2500 reads as 2.5 km.
                return this.MaximumDistance / 1000.0;
            }

            set
            {
                // Rounds to the nearest whole unit: 1.2345 km becomes 1234.5, then 1234, because
                // Math.Round sends halves to the even neighbour.
                this.MaximumDistance = (int)System.Math.Round(value * 1000.0);
            }
        }

        public double MaximumDistanceMiles
        {
            get
            {
                // Uses 1609 units per mile, so 3218 reads as 2.0 miles.
                return this.MaximumDistance / 1609.0;
            }

            set
            {
                this.MaximumDistance = (int)System.Math.Round(value * 1609.0);
            }
        }
    }
}
