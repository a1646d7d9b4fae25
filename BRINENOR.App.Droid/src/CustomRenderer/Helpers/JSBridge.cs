/*
 * Exposes an object to a WebView's JavaScript that forwards each invokeAction call, with its
 * string data, to the CustomWebView behind the renderer.
 */
using Android.Webkit;
using Java.Interop;
using BRINENOR.App.Controls;
using System;
using Java.Lang;

namespace BRINENOR.App.Droid.CustomRenderer.Helpers
{
    public class JSBridge : Java.Lang.Object
    {
        public const string JsClassName = "JSBridge";
        /// <summary>
        /// Held weakly so this JavaScript-visible object does not keep the renderer alive; once the
        /// renderer is collected, calls are dropped.
        /// </summary>
        private readonly WeakReference<CustomWebViewRenderer> webViewRenderer;

        public JSBridge(CustomWebViewRenderer customWebViewRenderer)
        {
            webViewRenderer = new WeakReference<CustomWebViewRenderer>(customWebViewRenderer);
        }

        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            if (webViewRenderer != null && webViewRenderer.TryGetTarget(out var customWebViewRenderer))
            {
                if (customWebViewRenderer.Element is CustomWebView customWebView)
                {
                    customWebView.InvokeAction(data);
                }
            }
        }
    }
}
