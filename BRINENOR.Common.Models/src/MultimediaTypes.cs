/*
 * Media kinds numbered from zero: Photo, Video, then Audio.
 */
namespace BRINENOR.Common.Models
{
    public enum MultimediaTypes
    {
        Photo = 0,
        Video,
        Audio,
    }
}
