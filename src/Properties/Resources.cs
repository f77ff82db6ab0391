// Blank placeholders for the button images (Covers, Plus, palette_): the program's art is not in the repository.
using System.Drawing;

namespace GraphicalPrimitives.Properties
{
    /// <summary>Images of the buttons: blank placeholders.</summary>
    internal static class Resources
    {
        internal static Bitmap Covers
        {
            get { return new Bitmap(16, 16); }
        }
        internal static Bitmap Plus
        {
            get { return new Bitmap(16, 16); }
        }
        internal static Bitmap palette_
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
