/*
 * Holds the filters for finding other users: wanted genders, ethnicities, lifestyle booleans, age,
 * height in cm, distance in km and an optional civil status. The constructor creates the ethnicity
 * list once.
 */
using System.Collections.Generic;
using BRINENOR.Common.Models.Enums;

namespace BRINENOR.Common.Models
{
    public class SearchCriteria
    {
        public SearchCriteria()
        {
            Ethnicities = new List<Ethnicity>();
        }

        public bool Men { get; set; }
        public bool Women { get; set; }
        /// <summary>
        /// Get-only, so callers add to or clear this list instead of replacing it.
        /// </summary>
        public List<Ethnicity> Ethnicities { get; }

        public bool IsSmokingOk { get; set; }
        public bool IsAlcoholOk { get; set; }
        public bool IsAllergiesOk { get; set; }
        public bool MustHaveCar { get; set; }
        public bool MustHaveBoat { get; set; }
        public int MinAge { get; set; }
        public int MaxAge { get; set; }

        /// <summary>
        /// In Cm.
        /// </summary>
        public int MinHeight { get; set; }
        /// <summary>
        /// In Cm.
        /// </summary>
        public int MaxHeight { get; set; }
        /// <summary>
        /// In Km, aka the kleenzone.
        /// </summary>
        public int MaxDistance { get; set; }
        /// <summary>
        /// Nullable, so it can be left unset, and as a flags value it can combine statuses; for
        /// example, Single | Engaged is 5.
        /// </summary>
        public CivilStatus? CivilStatus { get; set; }
    }
}
