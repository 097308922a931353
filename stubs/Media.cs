// Stand-in for the game engine (UnityEngine): drawing, light, animation and sound held as state
// only (nothing is drawn or heard), and WWW, which really fetches: http(s) with HttpClient,
// file:// from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };

        public Material material
        {
            get => materials[0];
            set => materials[0] = value;
        }

        internal override Object Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.materials = materials.Select(m => (Material)m.Copy()).ToArray();
            return copy;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) => textureOffsets[propertyName] = offset;

        internal override Object Copy()
        {
            var copy = (Material)base.Copy();
            copy.textureOffsets = new Dictionary<string, Vector2>(textureOffsets);
            return copy;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        readonly int width;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        /// <summary>
        /// Apply does nothing in this stub; in Unity it sends the pixels set by SetPixel to the
        /// graphics card.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class MovieTexture : Texture
    {
        internal volatile bool arrived;
        public bool loop;
        public bool isReadyToPlay => arrived;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();

        // The movie becomes ready to play once the whole body has arrived; never when the fetch fails.
        public WWW(string url)
        {
            movie = new MovieTexture { name = Path.GetFileName(url) };
            Task.Run(async () =>
            {
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile)
                        await File.ReadAllBytesAsync(uri.LocalPath);
                    else
                        await client.GetByteArrayAsync(uri);
                    movie.arrived = true;
                }
                catch (Exception)
                {
                }
            });
        }

        public MovieTexture movie { get; }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets the flag, and nothing clears it until Stop; in Unity isPlaying turns
        /// false by itself when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
