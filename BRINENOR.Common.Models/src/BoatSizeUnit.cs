namespace BRINENOR.Common.Models
{
    public enum BoatSizeUnit
    {
        /// <summary>
        /// Unknown is -1 so that Feet keeps 0 as its value.
        /// </summary>
        Unkown = -1,
        /// <summary>
        /// U.S. ft
        /// </summary>
        Feet,
        /// <summary>
        /// m
        /// </summary>
        Meters,
    }
}
