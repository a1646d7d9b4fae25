using Android.App;
using Android.Content;
using Android.Views;
using BRINENOR.App.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BRINENOR.Tests.Droid
{
    /// <summary>
    /// The Android tests share the stand-in host's static state, so they run one at a time.
    /// </summary>
    [CollectionDefinition("Android", DisableParallelization = true)]
    public class AndroidCollection
    {
    }

    /// <summary>
    /// Does the host's part: launches FormsActivity, and shows an element through the renderer
    /// that the registrar holds for it.
    /// </summary>
    public static class AndroidHost
    {
        public static FormsActivity Launch(Intent intent = null) => Activity.Launch<FormsActivity>(intent);

        public static IVisualElementRenderer Show(VisualElement element, Context context, double width = 100, double height = 50)
        {
            var renderer = Platform.CreateRendererWithContext(element, context);
            Platform.Arrange(renderer, new Rectangle(0, 0, width, height));
            return renderer;
        }

        public static MotionEvent Touch(MotionEventActions action, float x, float y, long time = 0) => MotionEvent.Obtain(0, time, action, x, y, 0);
    }
}
