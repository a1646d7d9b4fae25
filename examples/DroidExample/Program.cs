// Does the Android host's part on the stand-in host (stubs/Android), and no more: launches
// FormsActivity as Android does, hands it what Android would, and shows each custom control
// through the renderer that the app registered for it, printing what came out.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using BRINENOR.App.Controls;
using BRINENOR.App.Controls.Effects;
using BRINENOR.App.Droid;
using BRINENOR.App.Droid.Controls;
using BRINENOR.App.Droid.FacebookHelpers;
using BRINENOR.App.Droid.PushNotification;
using BRINENOR.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using App = BRINENOR.App.App;

// Launch creates the activity with an empty intent and runs only its OnCreate; with no push extras
// the push content is expected to print as none.
var activity = Activity.Launch<FormsActivity>();
Console.WriteLine($"Launched FormsActivity: App created, push content: {App.CurrentApp.PushMessageContent?.ToString() ?? "none"}");

// The extras imitate a push notification: the type and the page to open are stored as ints from
// their enums, and the id and page parameter as strings.
var push = new Intent()
    .PutExtra(IntentExtraName.NotificationType, (int)Notification.NewMessages)
    .PutExtra(IntentExtraName.Id, "match-42")
    .PutExtra(IntentExtraName.NextPage, (int)NextPage.ChatPage)
    .PutExtra(IntentExtraName.PageParameter, "chat");
// A second launch, this time with the push intent; App.CurrentApp is read after it, so the printed
// content comes from this launch.
activity = Activity.Launch<FormsActivity>(push);
var content = App.CurrentApp.PushMessageContent;
Console.WriteLine($"Launched from a push: {content.Notification}, id {content.Id}, open {content.NextPage} ({content.PageParameter})");

// Resume stands for Android bringing the activity to the front; the printed count shows whether
// Facebook app events were activated.
activity.Resume();
Console.WriteLine($"Resumed: Facebook app events activated {Xamarin.Facebook.AppEvents.AppEventsLogger.Activations} time(s)");
// Nothing has been pushed yet, so back is expected to finish the activity, as the IsFinishing flag
// shows.
activity.OnBackPressed();
Console.WriteLine($"Back pressed with no page to go back to: activity finishing {activity.IsFinishing}");

// Started but not awaited yet: the result it waits for is the activity result delivered on the
// next line, so the await comes after that.
var login = FacebookServiceAndroid.Instance.LoginWithReadPermissions(new[] { "public_profile", "email" });
activity.DeliverActivityResult(Xamarin.Facebook.Login.LoginManager.RequestCode, Result.Ok, new Intent()
    .PutExtra("access_token", "stand-in-token").PutExtra("user_id", "10001").PutExtra("expires", 1893456000000L));
var result = await login;
Console.WriteLine($"Facebook login: {result.LoginState}, user {result.AccessToken.UserId}, expires {result.AccessToken.ExpireAt:yyyy-MM-dd}, permissions {string.Join(",", result.AccessToken.Permissions)}");

// Request code 1001 is read as a billing request; the last billing result shows whether it was
// paid.
activity.DeliverActivityResult(1001, Result.Ok, new Intent());
Console.WriteLine($"Billing result for request 1001: {(Plugin.InAppBilling.InAppBillingImplementation.Results.Last().Paid ? "paid" : "unpaid")}");
// The permission and result arrays pair up by index: camera granted, fine location denied.
activity.OnRequestPermissionsResult(7, new[] { "android.permission.CAMERA", "android.permission.ACCESS_FINE_LOCATION" }, new[] { Permission.Granted, Permission.Denied });
Console.WriteLine("Permissions: " + string.Join(", ", Plugin.Permissions.PermissionsImplementation.Current.Granted.Select(p => $"{p.Key} {(p.Value ? "granted" : "denied")}")));

// Gives the current App a navigation stack of two pages before a new launch, so the old App has a
// page to go back from when it is asked afterwards.
var oldApp = App.CurrentApp;
oldApp.MainPage = new NavigationPage(new ContentPage());
await oldApp.MainPage.Navigation.PushAsync(new ContentPage(), false);
activity = Activity.Launch<FormsActivity>();
Console.WriteLine($"Created again: new App {App.CurrentApp != oldApp}, old App handles back: {await oldApp.AndroidBackButtonPressed()}");

// Renders one Forms element as Android would. It creates the element's renderer for this activity,
// lays it out at width by height, and draws it onto a fresh canvas of the view's size. It then
// prints each drawn line and returns the renderer for further checks.
IVisualElementRenderer Show(string name, VisualElement element, double width = 100, double height = 50)
{
    var renderer = Platform.CreateRendererWithContext(element, activity);
    Platform.Arrange(renderer, new Xamarin.Forms.Rectangle(0, 0, width, height));
    var canvas = new Canvas(renderer.View.Width, renderer.View.Height);
    renderer.View.Draw(canvas);
    Console.WriteLine($"{name} ({renderer.GetType().Name}):");
    foreach (var line in canvas.Drawn)
        Console.WriteLine("    drew " + line);
    return renderer;
}

// Down time is always 0 and meta state 0, so only the action, position and event time vary between
// calls.
MotionEvent Touch(MotionEventActions action, float x, float y, long time) => MotionEvent.Obtain(0, time, action, x, y, 0);

// Assumes the renderer's view is a ViewGroup whose first child is the native control; a view of
// another kind makes the cast throw.
T Native<T>(IVisualElementRenderer renderer) where T : AView => (T)((ViewGroup)renderer.View).GetChildAt(0);

Show("RoundedBoxView", new RoundedBoxView { Color = Xamarin.Forms.Color.Red, BorderColor = Xamarin.Forms.Color.Black, BorderWidth = 1, CornerRadius = new BRINENOR.App.Controls.CornerRadius(10) });
// The corner flags are combined, so only the two top corners take the radius of 10.
Show("RoundedBoxView, top corners", new RoundedBoxView { Color = Xamarin.Forms.Color.Red, CornerRadius = new BRINENOR.App.Controls.CornerRadius(10, BRINENOR.App.Controls.CornerRadius.Corner.TopLeft | BRINENOR.App.Controls.CornerRadius.Corner.TopRight) });
Show("CircleView", new CircleView { FillColor = Xamarin.Forms.Color.Blue, BorderColor = Xamarin.Forms.Color.White, BorderThickness = 1 }, 40, 40);
Show("CustomFrame", new CustomFrame { CornerRadius = 6, BorderColor = Xamarin.Forms.Color.Gray });

var button = Native<Android.Widget.Button>(Show("CustomButton", new CustomButton { Text = "Send", BackgroundColor = Xamarin.Forms.Color.Green, CornerRadius = 8, ImageSource = "icon.png", ImageMargin = new Thickness(2, 4, 6, 0) }));
Console.WriteLine($"    background {button.Background}, image bounds {button.GetCompoundDrawables()[0].Bounds}, padding {button.PaddingLeft},{button.PaddingRight}");

var checkbox = new Checkbox { CheckedSource = "icon.png", UncheckedSource = "ic_brightness_1_white_24dp.png", ImagePadding = 4 };
var checkboxButton = Native<Android.Widget.ImageButton>(Show("Checkbox", checkbox, 30, 30));
// A down and an up 100 ms apart at the same point make a tap, which should flip Checked and the
// image shown.
checkboxButton.DispatchTouchEvent(Touch(MotionEventActions.Down, 10, 10, 0));
checkboxButton.DispatchTouchEvent(Touch(MotionEventActions.Up, 10, 10, 100));
Console.WriteLine($"    tapped: checked {checkbox.Checked}, image {((Android.Graphics.Drawables.StateListDrawable)checkboxButton.Drawable).Current(checkboxButton.DrawableState)}, padding {checkboxButton.PaddingLeft}");

var entry = Native<Android.Widget.EditText>(Show("Entry", new Entry { Text = "Kari" }));
// Focusing and then clearing focus show the soft input mode that the entry leaves on the
// activity's window in each state.
entry.RequestFocus();
Console.WriteLine($"    focused: soft input {activity.Window.SoftInputMode}");
entry.ClearFocus();
Console.WriteLine($"    unfocused: soft input {activity.Window.SoftInputMode}");
var editor = Native<Android.Widget.EditText>(Show("ExpandableEditor", new ExpandableEditor { ExtraTopClickableArea = 10 }));
Console.WriteLine($"    top padding {editor.PaddingTop}, background {editor.Background}");

var picker = Native<Android.Widget.EditText>(Show("CustomPicker", new CustomPicker { FontSize = 16, BorderColor = Xamarin.Forms.Color.Gray, BorderThickness = 2, FillColor = Xamarin.Forms.Color.White }));
Console.WriteLine($"    text size {picker.TextSize}px, background {picker.Background}");
var slider = Native<Android.Widget.SeekBar>(Show("CustomSlider", new CustomSlider { ThumbSize = 20, TrackColor = Xamarin.Forms.Color.Orange }));
Console.WriteLine($"    thumb {slider.Thumb}, track colour {slider.ProgressDrawable.ColorFilter}");
var label = Native<Android.Widget.TextView>(Show("Label", new Label { Text = "Terms" }));
Console.WriteLine($"    paint flags {label.PaintFlags}");

var scrollContent = new CustomButton { Text = "In the scroll view" };
// Scrolling is off, so the printout shows whether a 40-pixel upward drag, from y 60 to 20, still
// reaches the child and how far the view scrolled.
var scroll = (Android.Widget.ScrollView)Show("CustomScrollView", new CustomScrollView { Content = scrollContent, IsScrollEnabled = false }).View;
scroll.DispatchTouchEvent(Touch(MotionEventActions.Down, 10, 60, 0));
Console.WriteLine($"    scrolling off, a drag reaches the child: {scroll.DispatchTouchEvent(Touch(MotionEventActions.Move, 10, 20, 50))}, scrolled {scroll.ScrollY}px");

var cell = new ExtendedViewCell { View = new Label { Text = "Match" }, SelectedBackgroundColor = Xamarin.Forms.Color.Yellow };
var cellView = Platform.CreateCell(cell, null, null, activity);
// Marking the cell selected through the adapter's IsSelected property is what should switch its
// background to SelectedBackgroundColor.
cell.SetValue(ListViewAdapter.IsSelectedProperty, true);
Console.WriteLine($"ExtendedViewCell: selected background {cellView.Background}");

var dragLayout = new DragAndDropLayout();
dragLayout.Touched += (action, point) => Console.WriteLine($"    {action} at {point}");
var drag = Show("DragAndDropLayout", dragLayout).View;
// Down, a 2-pixel move 600 ms later, a longer move and an up; the Touched handler prints each
// action the layout reports, with its point.
foreach (var touch in new[] { Touch(MotionEventActions.Down, 20, 20, 0), Touch(MotionEventActions.Move, 22, 20, 600), Touch(MotionEventActions.Move, 60, 40, 700), Touch(MotionEventActions.Up, 60, 40, 800) })
    drag.DispatchTouchEvent(touch);

// The same pan, 100 px right and 20 px down, goes once to a SwipeCardView and once to a plain
// AbsoluteLayout, so the two printouts can be compared.
foreach (var layout in new Layout[] { new ContentView(), new AbsoluteLayout() })
{
    var card = layout is ContentView ? new SwipeCardView() : (Xamarin.Forms.View)new AbsoluteLayout();
    var pan = new PanGestureRecognizer();
    pan.PanUpdated += (s, e) => Console.WriteLine($"    pan {e.StatusType} {e.TotalX},{e.TotalY}");
    card.GestureRecognizers.Add(pan);
    var view = Show(card.GetType().Name, card).View;
    foreach (var touch in new[] { Touch(MotionEventActions.Down, 10, 10, 0), Touch(MotionEventActions.Move, 110, 30, 50), Touch(MotionEventActions.Up, 110, 30, 100) })
        view.DispatchTouchEvent(touch);
}

var webView = new CustomWebView { Source = "http://127.0.0.1/profile.html" };
webView.ActionInvoked += (s, data) => Console.WriteLine($"    the page invoked the action with \"{data}\"");
// CallFromPage stands for the page's script calling JSBridge.invokeAction, which should reach the
// ActionInvoked handler with its argument.
Native<Android.Webkit.WebView>(Show("CustomWebView", webView)).CallFromPage("JSBridge", "invokeAction", "accept-terms");

var rangeSlider = new RangeSlider();
rangeSlider.Effects.Add(new RangeSliderEffect { ThumbSize = 24 });
Console.WriteLine($"    thumb {Native<RangeSliderControl>(Show("RangeSlider with RangeSliderEffect", rangeSlider)).ThumbImage}");

var video = Native<AspectRatioVideoView>(Show("VideoView", new Plugin.MediaManager.Forms.VideoView()));
var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brinenor-example.mp4");
// The file holds just a track header saying 1920 by 1080, and playing it tells the video view that
// size.
File.WriteAllBytes(file, Mp4.TrackHeader(1920, 1080));
await Plugin.MediaManager.CrossMediaManager.Current.VideoPlayer.Play(file);
// Measured exactly at 1080 by 1920, a landscape video in a portrait box shows how the view keeps
// the aspect ratio.
video.Measure(AView.MeasureSpec.MakeMeasureSpec(1080, MeasureSpecMode.Exactly), AView.MeasureSpec.MakeMeasureSpec(1920, MeasureSpecMode.Exactly));
Console.WriteLine($"    a 1920x1080 video in 1080x1920 measures {video.MeasuredWidth}x{video.MeasuredHeight}");

static class Mp4
{
    /// <summary>
    /// The part of an MP4 file that the stand-in player reads: a track header with the size.
    /// </summary>
    public static byte[] TrackHeader(int width, int height)
    {
        // Builds a version 0 tkhd box of the ISO base media file format. It is 92 bytes long, with
        // the big-endian size at offset 0 and the type at 4. Width and height are 16.16 fixed
        // point at 84 and 88, and all other fields stay zero.
        var box = new byte[92];
        // Writes a value big-endian: byte i takes the bits from 24-8i down, so 92 gives 00 00 00
        // 5C and 1920 << 16 gives 07 80 00 00.
        void Write(int offset, int value)
        {
            for (var i = 0; i < 4; i++)
                box[offset + i] = (byte)(value >> (24 - 8 * i));
        }
        Write(0, box.Length);
        for (var i = 0; i < 4; i++)
            box[4 + i] = (byte)"tkhd"[i];
        Write(84, width << 16);
        Write(88, height << 16);
        return box;
    }
}
