/*
 * Boat kinds where Unknown is -1, so SpeedBoat gets zero.
 */
namespace BRINENOR.Common.Models
{
    public enum BoatType
    {
        Unknown = -1,
        SpeedBoat,
        Yacht,
        Catamaran,
        SailBoat
    }
}
