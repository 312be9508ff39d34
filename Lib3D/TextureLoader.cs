using System;
using System.Collections.Generic;

namespace Lib3D
{
    /// <summary>
    /// This class loads and manages textures.
    /// Once loaded, any texture you request is cached, so if you request the same one again,
    /// it'll serve it from cache rather than accessing the disk.
    /// </summary>
    public class TextureLoader : IDisposable
    {
        private GraphicsSystem _GraphicsSystem;
        private Dictionary<string, Texture> _Textures;

        /// <summary>
        /// Prepare to load textures.
        /// </summary>
        /// <param name="graphicsSystem">The graphics system to use when loading textures.</param>
        public TextureLoader(GraphicsSystem graphicsSystem)
        {
            _GraphicsSystem = graphicsSystem;
            _Textures = new Dictionary<string, Texture>();
        }

        /// <summary>
        /// The graphics system being used for texture loading.
        /// </summary>
        public GraphicsSystem GraphicsSystem
        {
            get { return _GraphicsSystem; }
        }

        /// <summary>
        /// Load a texture, or get it from the cache if it's already loaded.
        /// </summary>
        /// <param name="file">The file to load.</param>
        /// <returns>The texture object.</returns>
        public Texture Get(string file)
        {
            // Keys are lower-cased then trimmed, so " Brick.PNG" and "brick.png" share one cached
            // texture; a null file throws here.
            file = file.ToLower();
            file = file.Trim();

            // A texture is built only on the first request for a key; later calls return the same
            // instance.
            if (!_Textures.ContainsKey(file))
                _Textures.Add(file, new Texture(_GraphicsSystem, file));

            return _Textures[file];
        }

        /// <summary>
        /// Dispose all textures in the cache and clear it.
        /// </summary>
        public void Clear()
        {
            // Every cached texture is disposed before the map is emptied, so textures handed out
            // earlier must not be used after this.
            foreach (Texture texture in _Textures.Values)
                texture.Dispose();

            _Textures.Clear();
        }
        

        public void Dispose()
        {
            // Dispose only clears the cache, so the loader can still load textures afterwards.
            Clear();
        }
    }
}
