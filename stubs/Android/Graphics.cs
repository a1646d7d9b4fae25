// Stand-in for Mono.Android's Android.Graphics and its drawables: shapes, paints and bitmaps keep
// their values, and a Canvas keeps a list of what was drawn so a run can print it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public Color(int argb)
            : this((argb >> 16) & 0xff, (argb >> 8) & 0xff, argb & 0xff, (argb >> 24) & 0xff)
        {
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static implicit operator int(Color color) => color.ToArgb();

        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color Gray => new Color(136, 136, 136);
        public static Color Transparent => new Color(0, 0, 0, 0);

        /// <summary>
        /// Reads "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static Color ParseColor(string text)
        {
            // Only hex is read here; Android's parseColor also accepts names such as red.
            var value = Convert.ToUInt32(text.TrimStart('#'), 16);
            return new Color((int)(text.Length == 7 ? value | 0xff000000 : value));
        }

        public override string ToString() => $"#{ToArgb():X8}";
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8,
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }
        public Style CurrentStyle { get; private set; } = Style.Fill;

        public void SetStyle(Style style)
        {
            CurrentStyle = style;
        }

        public override string ToString() => $"{CurrentStyle} {Color}" + (CurrentStyle == Style.Stroke ? $" width {StrokeWidth}" : string.Empty);

        public class Style : Java.Lang.Object
        {
            private readonly string name;

            private Style(string name)
            {
                this.name = name;
            }

            public static readonly Style Fill = new Style("Fill");
            public static readonly Style Stroke = new Style("Stroke");

            public override string ToString() => name;
        }
    }

    public class Rect
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left, Top, Right, Bottom;

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public override string ToString() => $"({Left},{Top},{Right},{Bottom})";
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(Rect rect) : this(rect.Left, rect.Top, rect.Right, rect.Bottom)
        {
        }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left, Top, Right, Bottom;

        public override string ToString() => $"({Left},{Top},{Right},{Bottom})";
    }

    /// <summary>
    /// The commands that make the path, in order, as text.
    /// </summary>
    public class Path : Java.Lang.Object
    {
        public List<string> Commands { get; } = new List<string>();

        public void MoveTo(float x, float y) => Commands.Add($"M {x},{y}");
        public void LineTo(float x, float y) => Commands.Add($"L {x},{y}");
        public void QuadTo(float x1, float y1, float x2, float y2) => Commands.Add($"Q {x1},{y1} {x2},{y2}");
        public void Close() => Commands.Add("Z");
        public void AddCircle(float x, float y, float radius, Direction direction) => Commands.Add($"Circle {x},{y} r {radius} {direction}");
        public void AddRoundRect(RectF rect, float rx, float ry, Direction direction) => Commands.Add($"RoundRect {rect} r {rx},{ry} {direction}");

        public override string ToString() => string.Join(" ", Commands);

        public class Direction : Java.Lang.Object
        {
            private readonly string name;

            private Direction(string name)
            {
                this.name = name;
            }

            public static readonly Direction Cw = new Direction("Cw");
            public static readonly Direction Ccw = new Direction("Ccw");

            public override string ToString() => name;
        }
    }

    /// <summary>
    /// Records every drawing call as a line of text: the shape, its bounds and the paint.
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
        public List<string> Drawn { get; } = new List<string>();

        /// <summary>
        /// Returns the number of recorded lines, whereas Android's save returns the save count to
        /// pass to restoreToCount.
        /// </summary>
        public int Save()
        {
            Drawn.Add("Save");
            return Drawn.Count;
        }

        public void Restore() => Drawn.Add("Restore");
        /// <summary>
        /// Always true here; Android returns false when the resulting clip is empty.
        /// </summary>
        public bool ClipPath(Path path)
        {
            Drawn.Add($"Clip {path}");
            return true;
        }

        public void DrawPath(Path path, Paint paint) => Drawn.Add($"Path {path} {paint}");
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) => Drawn.Add($"RoundRect {rect} r {rx},{ry} {paint}");
        public void DrawColor(Color color) => Drawn.Add($"Color {color}");
    }

    public class Bitmap : Java.Lang.Object
    {
        public Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// The size is read from the PNG header; the pixels are not kept.
        /// </summary>
        public static Bitmap FromPng(byte[] png)
        {
            if (png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G')
                throw new ArgumentException("Not a PNG image");
            int Read(int offset) => (png[offset] << 24) | (png[offset + 1] << 16) | (png[offset + 2] << 8) | png[offset + 3];
            return new Bitmap(Read(16), Read(20));
        }

        public static Bitmap CreateScaledBitmap(Bitmap source, int width, int height, bool filter)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            return new Bitmap(width, height);
        }

        /// <summary>
        /// Does nothing here; on Android it frees the pixels, and drawing the bitmap afterwards
        /// throws.
        /// </summary>
        public void Recycle()
        {
        }

        public override string ToString() => $"Bitmap {Width}x{Height}";
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Resources resources, int id)
        {
            return resources.GetBitmap(resources.GetResourceEntryName(id));
        }
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            Src,
        }
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static readonly Typeface Default = new Typeface("default");

        /// <summary>
        /// A font file from the app's assets; a missing or unreadable one throws, as on a device.
        /// </summary>
        public static Typeface CreateFromAsset(AssetManager assets, string path)
        {
            try
            {
                using (var stream = assets.Open(path))
                    return new Typeface(path);
            }
            catch (IOException)
            {
                throw new Java.Lang.RuntimeException("Font asset not found " + path);
            }
        }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public class Shape : Java.Lang.Object
    {
    }

    public class OvalShape : Shape
    {
        public override string ToString() => "Oval";
    }

    public class RoundRectShape : Shape
    {
        /// <summary>
        /// The inset and inner radii are ignored, so there is no inner cut-out, unlike Android's
        /// RoundRectShape.
        /// </summary>
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii)
        {
            OuterRadii = outerRadii;
        }

        public float[] OuterRadii { get; }

        public override string ToString() => $"RoundRect radii {string.Join(",", OuterRadii)}";
    }
}

namespace Android.Graphics.Drawables
{
    using Android.Graphics.Drawables.Shapes;

    public class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; private set; } = new Rect();
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public Color? ColorFilter { get; private set; }
        public PorterDuff.Mode? ColorFilterMode { get; private set; }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = new Rect(left, top, right, bottom);
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = color;
            ColorFilterMode = mode;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        public override string ToString() => $"Color {Color}";
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public BitmapDrawable(Resources resources, Bitmap bitmap) : this(bitmap)
        {
        }

        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap.Width;
        public override int IntrinsicHeight => Bitmap.Height;

        public override string ToString() => Bitmap.ToString();
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shape shape)
        {
            Shape = shape;
        }

        public Shape Shape { get; }
        public Paint Paint { get; } = new Paint();

        public override string ToString() => $"{Shape} {Paint.Color}";
    }

    public class GradientDrawable : Drawable
    {
        public float CornerRadius { get; private set; }
        public Color Color { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }

        public void SetCornerRadius(float radius) => CornerRadius = radius;
        public void SetColor(Color color) => Color = color;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public override string ToString() => $"Gradient {Color} radius {CornerRadius} stroke {StrokeWidth} {StrokeColor}";
    }

    public class RippleDrawable : Drawable
    {
        /// <summary>
        /// The mask is dropped; Android uses it to bound where the ripple shows.
        /// </summary>
        public RippleDrawable(ColorStateList color, Drawable content, Drawable mask)
        {
            Color = color;
            Content = content;
        }

        public ColorStateList Color { get; }
        public Drawable Content { get; }

        public override string ToString() => $"Ripple {Color.DefaultColor} over {Content}";
    }

    public class StateListDrawable : Drawable
    {
        public List<(int[] States, Drawable Drawable)> States { get; } = new List<(int[], Drawable)>();

        public void AddState(int[] stateSet, Drawable drawable) => States.Add((stateSet, drawable));

        /// <summary>
        /// Ignored here; Android fades the old drawable out over this many milliseconds when the
        /// state changes.
        /// </summary>
        public void SetExitFadeDuration(int ms)
        {
        }

        /// <summary>
        /// The first entry whose states are all in the view's state wins, as on a device.
        /// </summary>
        public Drawable Current(ICollection<int> viewStates)
        {
            return States.FirstOrDefault(s => s.States.All(state => state < 0 ? !viewStates.Contains(-state) : viewStates.Contains(state))).Drawable;
        }

        public override string ToString() => $"StateList [{string.Join("; ", States.Select(s => $"{string.Join(",", s.States)}: {s.Drawable}"))}]";
    }
}
