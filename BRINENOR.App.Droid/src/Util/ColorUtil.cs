using System;
using Android.Graphics;

namespace BRINENOR.App.Droid.Util
{
    public static class ColorUtil
    {
        /// <summary>
        /// A dark colour is lightened towards white, a light one darkened towards black, by the
        /// fraction amount (0 to 1) of the way; the alpha stays.
        /// </summary>
        public static Color LightenOrDarken(int color, double amount)
        {
            var original = new Color(color);
            var isDark = (0.299 * original.R + 0.587 * original.G + 0.114 * original.B) / 255 < 0.5;
            int Shift(byte value) => (int)Math.Round(isDark ? value + (255 - value) * amount : value * (1 - amount));
            return new Color(Shift(original.R), Shift(original.G), Shift(original.B), original.A);
        }
    }
}
