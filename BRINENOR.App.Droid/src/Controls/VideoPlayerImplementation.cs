using System;
using System.Threading.Tasks;
using Android.Media;
using Plugin.MediaManager.Abstractions;

namespace BRINENOR.App.Droid.Controls
{
    /// <summary>
    /// Plays videos on the AspectRatioVideoView that the video renderer hands it, and gives the
    /// view the video's size once it is known, so the view keeps the video's aspect.
    /// </summary>
    public class VideoPlayerImplementation : IVideoPlayer
    {
        private AspectRatioVideoView videoView;

        public IVideoSurface RenderSurface
        {
            get => videoView;
            set
            {
                if (videoView != null)
                    videoView.Prepared -= OnPrepared;
                videoView = value as AspectRatioVideoView;
                if (videoView != null)
                    videoView.Prepared += OnPrepared;
            }
        }

        public Task Play(string url)
        {
            if (videoView == null || videoView.IsDisposed)
                throw new InvalidOperationException("There is no video view to play on");
            videoView.SetVideoPath(url);
            videoView.Start();
            return Task.CompletedTask;
        }

        private void OnPrepared(object sender, EventArgs e)
        {
            var player = (MediaPlayer)sender;
            videoView?.SetVideoSize(player.VideoWidth, player.VideoHeight);
        }
    }
}
