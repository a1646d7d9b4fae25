/*
 * A VideoView that, once told the video's pixel size, measures itself to the largest size with the
 * video's aspect ratio that fits the space its parent offers. SetVideoSize stores the size, fixes
 * the surface buffer to it and asks for a new layout, which runs OnMeasure again. Until both
 * stored dimensions are positive, measuring is left to the base VideoView. IsDisposed records that
 * Dispose has run.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Plugin.MediaManager.Abstractions;

namespace BRINENOR.App.Droid.Controls
{
    [Register("sd.app.droid.controls.AspectRatioVideoView")]
    public class AspectRatioVideoView : VideoView, IVideoSurface
    {
        private int _videoHeight;
        private int _videoWidth;

        public AspectRatioVideoView(Context context) : this(context, null)
        {
        }

        public AspectRatioVideoView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public AspectRatioVideoView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            _videoWidth = 0;
            _videoHeight = 0;

            // The view does no drawing of its own, so Android can skip its draw pass.
            SetWillNotDraw(true);
        }

        public void SetVideoSize(int width, int height)
        {
            _videoWidth = width;
            _videoHeight = height;
            Holder.SetFixedSize(_videoWidth, _videoHeight);
            RefreshSize();
        }

        public void RefreshSize()
        {
            RequestLayout();
            Invalidate();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Zero or negative sizes, including the initial 0x0, fall back to the base
            // measurement, so no division by zero happens below.
            if (_videoWidth <= 0 || _videoHeight <= 0)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }

            var width = (float)MeasureSpec.GetSize(widthMeasureSpec);
            var height = (float)MeasureSpec.GetSize(heightMeasureSpec);

            // Each ratio tells how many times larger the video is than the available space along
            // one axis.
            float tempRatioHeight = _videoHeight / height;
            float tempRatioWidth = _videoWidth / width;

            int tempHeight;
            int tempWidth;

            // The larger ratio marks the axis that limits the size, and both dimensions are
            // divided by it. For example, a 1920x1080 video in 1000x1000 gives ratios 1.08 and
            // 1.92, so both are divided by 1.92, giving 1000x563 after rounding up.
            if (tempRatioHeight > tempRatioWidth)
            {
                tempHeight = (int)Math.Ceiling(_videoHeight / tempRatioHeight);
                tempWidth = (int)Math.Ceiling(_videoWidth / tempRatioHeight);
            }
            else
            {
                tempHeight = (int)Math.Ceiling(_videoHeight / tempRatioWidth);
                tempWidth = (int)Math.Ceiling(_videoWidth / tempRatioWidth);
            }

            SetMeasuredDimension(tempWidth, tempHeight);
        }

        public bool IsDisposed { get; private set; }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            base.Dispose(disposing);
        }
    }
}
