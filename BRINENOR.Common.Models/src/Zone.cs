/*
 * Named location with coordinates, a home-zone flag and an opening time. The GpsPosition
 * constructor copies the position and sets an empty name, while the parameterless one leaves all
 * defaults.
 */
namespace BRINENOR.Common.Models
{
	using System;

    public class Zone
    {
        public Zone()
        {
        }

        public Zone(GpsPosition position)
        {
            this.ZoneName = string.Empty;
            this.Latitude = position.Latitude;
            this.Longitude = position.Longitude;
        }

        public string Id { get; set; }

        public string ZoneName { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool IsHomeZone { get; set; }

        public TimeSpan ZoneOpens { get; set; }
    }
}
