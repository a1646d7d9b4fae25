/*
 * Colours the background of an ExtendedViewCell in a ListView while the cell is selected. The
 * selected state is read through the list adapter's IsSelectedProperty, which is reached by
 * reflection on first use and then cached. GetCellCore keeps the created view and its original
 * background, and OnCellPropertyChanged switches between SelectedBackgroundColor and that saved
 * background.
 */
using System.ComponentModel;
using System.Reflection;
using Android.Content;
using Android.Views;
using BRINENOR.App.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListViewRenderer = Xamarin.Forms.Platform.Android.ListViewRenderer;
using BRINENOR.App.Droid.CustomRenderer;
using ABackground = Android.Graphics.Drawables.Drawable;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(BRINENOR.App.Controls.ExtendedViewCell), typeof(ExtendedViewCellRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class ExtendedViewCellRenderer : ViewCellRenderer
    {
        private const string _IsSelectedProperty = "IsSelectedProperty";
        private const string _IsSelectedPropertyName = "IsSelected";
        /// <summary>
        /// Full type name of the adapter that declares the selected-state property.
        /// </summary>
        private const string _ListViewAdapterType = "Xamarin.Forms.Platform.Android.ListViewAdapter";

        private static BindableProperty isSelectedProperty;
        /// <summary>
        /// If the adapter type or field is not found, the lookup throws on the first selection
        /// change.
        /// </summary>
        private static BindableProperty IsSelectedProperty
        {
            get
            {
                if (isSelectedProperty == null)
                {
                    isSelectedProperty = (BindableProperty)typeof(ListViewRenderer).Assembly.GetType(_ListViewAdapterType).
                                                                                    GetField(_IsSelectedProperty, BindingFlags.Static | BindingFlags.Public).
                                                                                    GetValue(null);
                }
                return isSelectedProperty;
            }
        }

        /// <summary>
        /// Each GetCellCore call overwrites both fields, so they refer to the view most recently
        /// created by this renderer.
        /// </summary>
        private AView _cellCore;
        private ABackground _unselectedBackground;

        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            _cellCore = base.GetCellCore(item, convertView, parent, context);
            _unselectedBackground = _cellCore.Background;

            if (item is ExtendedViewCell extendedViewCell)
                _cellCore.Clickable = !extendedViewCell.IsClickable;

            return _cellCore;
        }
        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);

            // Selection is reported as a change named IsSelected, though the value is stored in
            // the adapter's property.
            if (e.PropertyName == _IsSelectedPropertyName)
            {
                var cell = sender as ExtendedViewCell;
                // The cast unboxes the stored bool and assumes sender is an ExtendedViewCell; any
                // other sender makes cell null and the call throws.
                if ((bool)cell.GetValue(IsSelectedProperty))
                {
                    _cellCore.SetBackgroundColor(cell.SelectedBackgroundColor.ToAndroid());
                }
                else
                {
                    // Deselecting restores the background the view had before it was selected.
                    _cellCore.SetBackground(_unselectedBackground);
                }
            }
        }
    }
}
