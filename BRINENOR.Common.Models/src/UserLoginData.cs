/*
 * Carries login credentials and an optional position; either coordinate may be null.
 */
namespace BRINENOR.Common.Models
{
    public class UserLoginData
    {
        public string UserProfileId { get; set; }

        public string Password { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }
    }
}
