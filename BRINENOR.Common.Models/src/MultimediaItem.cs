namespace BRINENOR.Common.Models
{
	using System;

    /// <summary>
    /// One picture or video in a user's slot at <see cref="Index"/>.
    /// </summary>
    public class MultimediaItem
    {
        public int Index { get; set; }

        public string Link { get; set; }

        public string Thumbnail { get; set; }

        /// <summary>
        /// The part of a picture to keep; null for a video.
        /// </summary>
        public Rectangle CropRect { get; set; }

        public TimeSpan Length { get; set; }

        public MultimediaTypes MultimediaType { get; set; }
    }
}
