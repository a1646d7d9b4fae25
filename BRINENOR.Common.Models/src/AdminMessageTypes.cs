/*
 * Five admin message categories numbered from zero, ending with Other.
 */
namespace BRINENOR.Common.Models
{
    public enum AdminMessageTypes
    {
        PhotoVideoOfChilderen,
        InAppropriatePhotoVideo,
        InAppropriateText,
        InAppropriateMessage,
        Other
    }
}
