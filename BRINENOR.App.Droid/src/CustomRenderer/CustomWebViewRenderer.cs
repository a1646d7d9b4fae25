/*
 * Renders each CustomWebView as an Android WebView that exposes a JSBridge, built around this
 * renderer, to page script under JSBridge.JsClassName. It then loads the element's address when
 * its source is a UrlWebViewSource.
 */
using Android.Content;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid.CustomRenderer;
using BRINENOR.App.Droid.CustomRenderer.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    /// <summary>
    /// A web view whose page reaches the element through the JSBridge.
    /// </summary>
    public class CustomWebViewRenderer : ViewRenderer<CustomWebView, Android.Webkit.WebView>
    {
        public CustomWebViewRenderer(Context context) : base(context)
        {
        }

        protected override Android.Webkit.WebView CreateNativeControl()
        {
            var webView = new Android.Webkit.WebView(Context);
            // The interface is added before any page is loaded, because a page that is already
            // loaded does not see it until it reloads.
            webView.AddJavascriptInterface(new JSBridge(this), JSBridge.JsClassName);
            return webView;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomWebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(CreateNativeControl());
            // Other kinds of source, such as HTML strings, are not loaded here. This runs only on
            // element changes, so a later change of Source is not seen by this method.
            if (e.NewElement?.Source is UrlWebViewSource source)
                Control.LoadUrl(source.Url);
        }
    }
}
