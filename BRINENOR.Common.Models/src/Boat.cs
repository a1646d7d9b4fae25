namespace BRINENOR.Common.Models
{
    /// <summary>
    /// Holds information about the users one and only Boat. If no Boat exists, use <see cref="Id"/> = null.
    /// </summary>
    public class Boat
    {
        public string Id { get; set; }

        public BoatType BoatType { get; set; }

        public int Size { get; set; }

        public BoatSizeUnit? BoatSizeUnit { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// A boat is new when it has no server Id yet and the user does have a boat.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return string.IsNullOrEmpty(this.Id) && this.HasBoat;
            }
        }

        /// <summary>
        /// Defaults to true, so a new Boat counts as owned until this is cleared.
        /// </summary>
        public bool HasBoat { get; set; } = true;
    }
}
