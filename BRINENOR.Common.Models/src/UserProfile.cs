/*
 * Bundles a user's own profile with up to two cars and one boat. All four references are set once
 * in the constructor and are read-only afterwards.
 */
namespace BRINENOR.Common.Models
{
    public class UserProfile
    {
        public UserProfile(MyUserProfile myUserProfile, Car firstCar, Car secondCar, Boat boat)
        {
            this.MyUserProfile = myUserProfile;
            this.FirstCar = firstCar;
            this.SecondCar = secondCar;
            this.Boat = boat;
        }

        public MyUserProfile MyUserProfile { get; }

        public Car FirstCar { get; }

        public Car SecondCar { get; }

        public Boat Boat { get; }
    }
}
