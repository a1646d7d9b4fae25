/*
 * Plain latitude and longitude pair; the parameterless constructor sets both to zero, the other
 * stores the given values.
 */
namespace BRINENOR.Common.Models
{
    public class GpsPosition
    {
        public GpsPosition()
        {
            this.Latitude = 0;
            this.Longitude = 0;
        }

        public GpsPosition(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
