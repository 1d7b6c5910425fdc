/*
 * Mutable width and height pair, passed with View's size-change events.
 */
namespace Shared
{
    public class Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
