/*
 * Names the intent extras used for push notifications, with one key for each piece of notification
 * data.
 */
namespace BRINENOR.App.Droid.PushNotification
{
    public struct IntentExtraName
    {
        public const string Content = "Content";
        public const string Title = "Title";
        public const string NotificationType = "NotificationType";
        public const string Id = "Id";
        public const string NextPage = "NextPage";
        public const string PageParameter = "PageParameter";
    }
}
