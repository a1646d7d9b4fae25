namespace BRINENOR.Common.Models
{
    /// <summary>
    /// Holds information about one of the users cars. If no Car exists, use <see cref="Id"/> = null.
    /// </summary>
    public class Car
    {
        public string Id { get; set; }

        /// <summary>
        /// A car is new when it has no server Id yet and the user does have a car.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return string.IsNullOrEmpty(this.Id) && this.HasCar;
            }
        }

        /// <summary>
        /// Defaults to true, so a new Car counts as owned until this is cleared.
        /// </summary>
        public bool HasCar { get; set; } = true;
    }
}
