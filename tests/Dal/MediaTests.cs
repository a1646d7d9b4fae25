/*
 * Covers the media calls of the users repository. These are Facebook media lists fed through a
 * stub endpoint, saving and swapping profile pictures, chunked picture and video uploads with
 * progress and cancellation, and the errors returned for bad indexes. Uploads read from streams,
 * and a stream with short reads shows that data still arrives whole and in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;
using Newtonsoft.Json;
using Xunit;

namespace BRINENOR.Tests.Dal
{
    public class MediaTests
    {
        /// <summary>
        /// Zero-filled stream of the given length, for uploads whose content is not checked.
        /// </summary>
        private static MemoryStream Data(int size) => new MemoryStream(new byte[size]);

        /// <summary>
        /// A stream whose reads return at most 1000 bytes, as a network or file stream may.
        /// </summary>
        private class ShortReads : MemoryStream
        {
            public ShortReads(byte[] data) : base(data)
            {
            }

            /// <summary>
            /// Caps every read at 1000 bytes. An uploader that expects one ReadAsync to fill its
            /// buffer would send short or misaligned chunks.
            /// </summary>
            public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) => base.ReadAsync(buffer, offset, Math.Min(count, 1000), cancellationToken);
        }

        [Fact]
        public async Task FacebookListsAreTheUsersOwn()
        {
            var user = await StandIn.SignedIn();
            Assert.Empty(await user.Users.GetAvailableFacebookPictures());
            var media = new List<FacebookMultimedia>
            {
                new FacebookMultimedia { Id = "p1", Link = "http://127.0.0.1/p1.jpg" },
                new FacebookMultimedia { Id = "v1", Link = "http://127.0.0.1/v1.mp4", Length = TimeSpan.FromSeconds(9) },
            };
            // PUTs the list as JSON under this user's name. Afterwards p1 comes back only as a
            // picture and v1 only as a video.
            await StandIn.StubCall(HttpMethod.Put, "stub/facebook/" + user.UserName, JsonConvert.SerializeObject(media));
            Assert.Equal("p1", Assert.Single(await user.Users.GetAvailableFacebookPictures()).Id);
            Assert.Equal("v1", Assert.Single(await user.Users.GetAvailableFacebookVideos()).Id);
        }

        [Fact]
        public async Task SaveAndSwapProfilePictures()
        {
            var user = await StandIn.SignedIn();
            await user.Users.SaveFacebookPictures(new List<MultimediaItem>
            {
                new MultimediaItem { Index = 0, Link = "http://127.0.0.1/a.jpg" },
                new MultimediaItem { Index = 1, Link = "http://127.0.0.1/b.jpg" },
            });
            // Swapping indexes 0 and 1 reverses the order, and ProfilePictureUrl follows the
            // picture now at index 0.
            await user.Users.SwapProfilePictures(0, 1);
            var pictures = await user.Users.GetProfilePictures();
            Assert.Equal(new[] { "http://127.0.0.1/b.jpg", "http://127.0.0.1/a.jpg" }, pictures.ConvertAll(p => p.Link));
            Assert.Equal("http://127.0.0.1/b.jpg", (await user.Users.GetMyProfile()).ProfilePictureUrl);

            await user.Users.SaveFacebookVideos(new List<MultimediaItem> { new MultimediaItem { Index = 0, Link = "http://127.0.0.1/v.mp4" } });
            Assert.Single(await user.Users.GetProfileVideos());
        }

        [Fact]
        public async Task UploadPicturesLargeWithProgressAndSmall()
        {
            var user = await StandIn.SignedIn();
            var progress = new ProgressInfo(600 * 1024);
            var reports = new List<long>();
            progress.ProgressChanged += (s, uploaded) => reports.Add(uploaded);
            var content = new byte[600 * 1024];
            new Random(1).NextBytes(content);
            await user.Users.UploadProfilePicture(new Rectangle { Width = 10, Height = 10 }, 0, new ShortReads(content), progress);
            // Reports are cumulative bytes for 614400 bytes (600 KiB) sent in 262144-byte chunks:
            // 262144, 524288, then 614400 for the last 90 KiB, and 614400 once more at completion.
            Assert.Equal(new long[] { 262144, 524288, 614400, 614400 }, reports);

            // A small upload with no crop rectangle and no progress object goes to index 1.
            await user.Users.UploadProfilePicture(null, 1, Data(1000));
            var pictures = await user.Users.GetProfilePictures();
            Assert.Equal(2, pictures.Count);
            // Downloading picture 0 returns exactly the random bytes sent, so the short reads lost
            // or reordered nothing. Its crop width is kept as given.
            using (var client = new HttpClient())
                Assert.Equal(content, await client.GetByteArrayAsync(pictures[0].Link));
            Assert.Equal(10, pictures[0].CropRect.Width);
        }

        [Fact]
        public async Task UploadVideoWithThumbnailThenDelete()
        {
            var user = await StandIn.SignedIn();
            // A 300 KiB video plus a 500-byte thumbnail stream, stored with the given length.
            await user.Users.UploadProfileVideo(TimeSpan.FromSeconds(12), 0, Data(300 * 1024), Data(500));
            var video = Assert.Single(await user.Users.GetProfileVideos());
            Assert.Equal(TimeSpan.FromSeconds(12), video.Length);
            Assert.NotNull(video.Thumbnail);

            await user.Users.DeleteProfileVideo(0);
            Assert.Empty(await user.Users.GetProfileVideos());
        }

        [Fact]
        public async Task CancelledVideoIsNotAdded()
        {
            var user = await StandIn.SignedIn();
            var cancel = new CancellationTokenSource();
            var progress = new ProgressInfo(600 * 1024);
            // The first progress report cancels the token. The upload then ends quietly, and no
            // video is recorded.
            progress.ProgressChanged += (s, uploaded) => cancel.Cancel();
            await user.Users.UploadProfileVideo(TimeSpan.FromSeconds(5), 0, Data(600 * 1024), Data(10), progress, cancel.Token);
            Assert.Empty(await user.Users.GetProfileVideos());
        }

        [Fact]
        public async Task MediaErrors()
        {
            var user = await StandIn.SignedIn();
            // A new user has no media, so swapping, deleting a missing index and saving with index
            // -1 each throw RestException.
            await Assert.ThrowsAsync<RestException>(() => user.Users.SwapProfilePictures(0, 1));
            await Assert.ThrowsAsync<RestException>(() => user.Users.DeleteProfileVideo(3));
            await Assert.ThrowsAsync<RestException>(() => user.Users.SaveFacebookPictures(new List<MultimediaItem> { new MultimediaItem { Index = -1, Link = "x" } }));
        }
    }
}
