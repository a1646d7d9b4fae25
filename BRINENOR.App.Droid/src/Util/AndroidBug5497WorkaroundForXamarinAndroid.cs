using Android.App;
using Android.Graphics;
using Android.Views;

namespace BRINENOR.App.Droid.Util
{
    /// <summary>
    /// Android does not resize a full-screen activity for the soft keyboard even with AdjustResize;
    /// this shrinks the content to the part of the window the keyboard leaves visible.
    /// </summary>
    public class AndroidBug5497WorkaroundForXamarinAndroid
    {
        private readonly View childOfContent;
        private int usableHeightPrevious;

        private AndroidBug5497WorkaroundForXamarinAndroid(Activity activity)
        {
            var content = (ViewGroup)activity.FindViewById(Android.Resource.Id.Content);
            childOfContent = content.GetChildAt(0);
            childOfContent.ViewTreeObserver.GlobalLayout += (sender, e) => PossiblyResizeChildOfContent();
        }

        public static void AssistActivity(Activity activity)
        {
            new AndroidBug5497WorkaroundForXamarinAndroid(activity);
        }

        private void PossiblyResizeChildOfContent()
        {
            var visible = new Rect();
            childOfContent.GetWindowVisibleDisplayFrame(visible);
            var usableHeight = visible.Bottom - visible.Top;
            if (usableHeight == usableHeightPrevious)
                return;

            var fullHeight = childOfContent.RootView.Height;
            // A difference of more than a quarter of the window is the keyboard, a smaller one a
            // status or navigation bar.
            childOfContent.LayoutParameters.Height = fullHeight - usableHeight > fullHeight / 4 ? usableHeight : ViewGroup.LayoutParams.MatchParent;
            childOfContent.RequestLayout();
            usableHeightPrevious = usableHeight;
        }
    }
}
