using System;

namespace BRINENOR.App.Controls
{
    /// <summary>
    /// A radius for the flagged corners of a RoundedBoxView; with no corner flagged (the default)
    /// or all four, every corner is rounded.
    /// </summary>
    public struct CornerRadius
    {
        [Flags]
        public enum Corner
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomRight = 4,
            BottomLeft = 8,
            All = TopLeft | TopRight | BottomRight | BottomLeft
        }

        public CornerRadius(double radius, Corner corners = Corner.All)
        {
            Radius = radius;
            Corners = corners;
        }

        public double Radius { get; }

        public Corner Corners { get; }

        public bool IsUniform => Corners == Corner.All;

        public bool IsDefault => Corners == Corner.None;
    }
}
