using System;
using System.Drawing;

namespace Lib3D
{
    /// <summary>
    /// An image loaded from a file for texturing materials.
    /// </summary>
    public class Texture : IDisposable
    {
        /// <summary>
        /// Loads the image file; a missing file or one that is no image throws.
        /// </summary>
        public Texture(GraphicsSystem graphicsSystem, string file)
        {
            FileName = file;
            Image = new Bitmap(file);
        }

        public string FileName { get; private set; }
        public Bitmap Image { get; private set; }

        public void Dispose()
        {
            Image.Dispose();
        }
    }
}
