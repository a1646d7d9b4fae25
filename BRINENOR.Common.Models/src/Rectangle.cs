/*
 * Integer position and size; MultimediaItem.CropRect uses it for the kept part of a picture.
 */
namespace BRINENOR.Common.Models
{
    public class Rectangle
    {
        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
