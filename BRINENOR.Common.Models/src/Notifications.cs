/*
 * Combines Notification flags with bitwise OR into preset masks, which are built afresh on each
 * read.
 */
namespace BRINENOR.Common.Models
{
    public class Notifications
    {
        public static Notification AllNotifications
        {
            get
            {
                return Notification.NewMessages
                    | Notification.ReceivedHeart
                    | Notification.SendHeartAgain
                    | Notification.ReadySearchAgain
                    | Notification.NewMembers
                    | Notification.NewZoneReady
                    | Notification.PersonUnmatched;
            }
        }

        // Subset of AllNotifications
        public static Notification ClientFilter
        {
            get
            {
                // This is AllNotifications without PersonUnmatched, so a mask tested against it
                // drops only that flag.
                return Notification.NewMessages
                    | Notification.ReceivedHeart
                    | Notification.SendHeartAgain
                    | Notification.ReadySearchAgain
                    | Notification.NewMembers
                    | Notification.NewZoneReady;
            }
        }
    }
}
