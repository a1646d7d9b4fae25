namespace BRINENOR.Common.Models
{
    public enum DistanceUnit
    {
        /// <summary>
        /// Metric
        /// </summary>
        Metric = 0,
        /// <summary>
        /// Imperial
        /// </summary>
        Imperial,
    }
}
