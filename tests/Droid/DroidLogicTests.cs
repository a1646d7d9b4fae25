/*
 * Checks small Android helpers on their own. These are colour lightening and darkening, asset font
 * loading with a fallback, the gesture manager that turns raw touches into Forms pan events, and
 * the video view that fits itself to the playing video's shape. The font and video tests first
 * write real files for the code to read: a font under Assets/fonts, and an MP4 track header built
 * by Mp4TrackHeader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid;
using BRINENOR.App.Droid.Controls;
using BRINENOR.App.Droid.Util;
using Plugin.MediaManager;
using Xamarin.Forms;
using Xunit;
using AColor = Android.Graphics.Color;

namespace BRINENOR.Tests.Droid
{
    [Collection("Android")]
    public class DroidLogicTests
    {
        [Fact]
        public void ColorUtilLightensDarkAndDarkensLightColours()
        {
            // The dark input moves 40% toward white: 0 + 0.4·255 = 102 and 100 + 0.4·155 = 162.
            // Alpha 128 is kept.
            var lighter = ColorUtil.LightenOrDarken(new AColor(0, 0, 100, 128), 0.4);
            Assert.Equal(new AColor(102, 102, 162, 128).ToArgb(), lighter.ToArgb());

            // The light input moves 20% toward black: 255·0.8 = 204 and 200·0.8 = 160.
            var darker = ColorUtil.LightenOrDarken(new AColor(255, 255, 200), 0.2);
            Assert.Equal(new AColor(204, 204, 160).ToArgb(), darker.ToArgb());
        }

        [Fact]
        public void TypefaceUtilLoadsAssetFontsAndFallsBackToDefault()
        {
            var activity = AndroidHost.Launch();
            var fonts = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "fonts");
            Directory.CreateDirectory(fonts);
            File.WriteAllBytes(System.IO.Path.Combine(fonts, "Test.ttf"), new byte[] { 0, 1, 0, 0 });

            // The part after '#' is dropped, and the path before it is loaded from the assets
            // folder.
            Assert.Equal("fonts/Test.ttf", TypefaceUtil.LoadTypeface(activity, "fonts/Test.ttf#Test Regular").Name);
            // A missing asset and a null name both give Typeface.Default instead of an error.
            Assert.Same(Typeface.Default, TypefaceUtil.LoadTypeface(activity, "fonts/Missing.ttf#Missing"));
            Assert.Same(Typeface.Default, TypefaceUtil.LoadTypeface(activity, null));
        }

        [Theory]
        [InlineData(typeof(SwipeCardView))]
        [InlineData(typeof(AbsoluteLayout))]
        public void GestureManagerTurnsTouchesIntoPans(Type cardType)
        {
            var activity = AndroidHost.Launch();
            var card = (Xamarin.Forms.View)Activator.CreateInstance(cardType);
            var pan = new PanGestureRecognizer();
            var updates = new List<PanUpdatedEventArgs>();
            pan.PanUpdated += (s, e) => updates.Add(e);
            card.GestureRecognizers.Add(pan);
            var view = AndroidHost.Show(card, activity).View;

            // Down is consumed only because a pan recognizer is attached. The last check shows the
            // same Down refused without one.
            Assert.True(view.OnTouchEvent(AndroidHost.Touch(MotionEventActions.Down, 10, 10)));
            view.OnTouchEvent(AndroidHost.Touch(MotionEventActions.Move, 50, 30));
            view.OnTouchEvent(AndroidHost.Touch(MotionEventActions.Up, 50, 30));
            // A second Down starts a new gesture, and the Cancel ends that gesture as Canceled
            // rather than Completed.
            view.OnTouchEvent(AndroidHost.Touch(MotionEventActions.Down, 0, 0));
            view.OnTouchEvent(AndroidHost.Touch(MotionEventActions.Cancel, 0, 0));

            Assert.Equal(new[] { GestureStatus.Started, GestureStatus.Running, GestureStatus.Completed, GestureStatus.Started, GestureStatus.Canceled }, updates.Select(u => u.StatusType));
            // 40 by 20 pixels at density 2.
            Assert.Equal((20.0, 10.0), (updates[1].TotalX, updates[1].TotalY));
            // Each new gesture gets a new GestureId.
            Assert.NotEqual(updates[0].GestureId, updates[3].GestureId);

            var withoutPan = AndroidHost.Show((Xamarin.Forms.View)Activator.CreateInstance(cardType), activity).View;
            Assert.False(withoutPan.OnTouchEvent(AndroidHost.Touch(MotionEventActions.Down, 10, 10)));
        }

        [Fact]
        public async Task VideoPlayerFitsTheVideoInTheView()
        {
            var activity = AndroidHost.Launch();
            var renderer = AndroidHost.Show(new Plugin.MediaManager.Forms.VideoView(), activity);
            var videoView = (AspectRatioVideoView)((ViewGroup)renderer.View).GetChildAt(0);
            Assert.Same(videoView, CrossMediaManager.Current.VideoPlayer.RenderSurface);

            // Exactly-mode specs force the measured size to the given value.
            int Spec(int size) => Android.Views.View.MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly);
            videoView.Measure(Spec(1080), Spec(1920));
            // Before any video plays, the view takes its whole spec.
            Assert.Equal((1080, 1920), (videoView.MeasuredWidth, videoView.MeasuredHeight));

            var file = System.IO.Path.GetTempFileName();
            File.WriteAllBytes(file, Mp4TrackHeader(1920, 1080));
            await CrossMediaManager.Current.VideoPlayer.Play(file);

            videoView.Measure(Spec(1080), Spec(1920));
            // A 1920×1080 video in a 1080-wide view gives a height of 1080·1080/1920 = 607.5,
            // which appears as 608.
            Assert.Equal((1080, 608), (videoView.MeasuredWidth, videoView.MeasuredHeight));
            var holder = (Android.Widget.VideoView.SurfaceHolder)videoView.Holder;
            // The surface buffer keeps the video's own pixel size, not the view's size.
            Assert.Equal((1920, 1080), (holder.FixedWidth, holder.FixedHeight));

            videoView.Dispose();
            // Once the view is disposed, playing must throw instead of drawing to a dead surface.
            await Assert.ThrowsAsync<InvalidOperationException>(() => CrossMediaManager.Current.VideoPlayer.Play(file));
        }

        /// <summary>
        /// An MP4 'tkhd' box (version 0, 92 bytes) whose width and height are 16.16 fixed point.
        /// </summary>
        internal static byte[] Mp4TrackHeader(int width, int height)
        {
            // All bytes stay zero except the size, the type and the two dimensions.
            var box = new byte[92];
            void Write(int offset, int value)
            {
                // Big-endian, the byte order MP4 boxes use for integers.
                box[offset] = (byte)(value >> 24);
                box[offset + 1] = (byte)(value >> 16);
                box[offset + 2] = (byte)(value >> 8);
                box[offset + 3] = (byte)value;
            }
            // The first four bytes hold the box's own length.
            Write(0, box.Length);
            "tkhd".Select((c, i) => box[4 + i] = (byte)c).ToList();
            // The last eight bytes of the box hold width and height. Shifting by 16 makes 16.16
            // fixed point, so 1920 becomes 0x07800000.
            Write(84, width << 16);
            Write(88, height << 16);
            return box;
        }
    }
}
