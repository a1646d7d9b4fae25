using System;
using Android.Content;
using Android.Graphics;

namespace BRINENOR.App.Droid.Util
{
    public static class TypefaceUtil
    {
        /// <summary>
        /// The font file of the app's assets that the font family names ("file.ttf#Face Name"
        /// names the file before the '#'); Typeface.Default when none is named or it cannot be
        /// loaded.
        /// </summary>
        public static Typeface LoadTypeface(Context context, string fontFamily)
        {
            if (string.IsNullOrEmpty(fontFamily))
                return Typeface.Default;
            try
            {
                return Typeface.CreateFromAsset(context.Assets, fontFamily.Split('#')[0]);
            }
            catch (Exception)
            {
                return Typeface.Default;
            }
        }
    }
}
