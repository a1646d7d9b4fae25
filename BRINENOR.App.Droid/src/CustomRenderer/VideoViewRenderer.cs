using Android.Content;
using BRINENOR.App.Droid.Controls;
using BRINENOR.App.Droid.CustomRenderer;
using Plugin.MediaManager;
using Plugin.MediaManager.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(VideoView), typeof(VideoViewRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    /// <summary>
    /// Shows the media manager's video player on an AspectRatioVideoView.
    /// </summary>
    public class VideoViewRenderer : ViewRenderer<VideoView, AspectRatioVideoView>
    {
        public VideoViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Called at start-up so that the renderer's assembly is loaded and kept by the linker.
        /// </summary>
        public static void Init()
        {
        }

        protected override AspectRatioVideoView CreateNativeControl() => new AspectRatioVideoView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<VideoView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(CreateNativeControl());
            if (e.NewElement != null && CrossMediaManager.Current.VideoPlayer != null)
                CrossMediaManager.Current.VideoPlayer.RenderSurface = Control;
        }
    }
}
