// Stand-in for the Unity engine (UnityEngine): asset types (TextAsset, textures, sprites, fonts, clips, bundles, materials).
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        internal TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return m_bytes; } }

        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap argument is ignored and no pixels are stored, where Unity's mipmap argument
        /// decides whether the texture gets a mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipmap)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        // Takes the size from a PNG or JPEG header (else keeps it); the pixels themselves are not kept.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            ReadSize(data);
            // Any non-empty data gives true, even when no PNG or JPEG size header was found, where
            // Unity returns false for bytes it cannot decode as an image.
            return true;
        }

        private void ReadSize(byte[] data)
        {
            if (data.Length < 24) return;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return;
            }
            for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 8 < data.Length;)
            {
                if (data[i] != 0xFF) return;
                byte marker = data[i + 1];
                int len = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return;
                }
                i += 2 + len;
            }
        }

        /// <summary>
        /// This and Apply do nothing here, where Unity fills the pixels from raw bytes and Apply
        /// uploads changed pixels to the graphics card.
        /// </summary>
        public void LoadRawTextureData(byte[] data) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; set; }
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationClip : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 3000;
    }

    // No bundles are shipped: whatever a bundle is asked for is a blank placeholder.
    public class AssetBundle : Object
    {
        public Object mainAsset { get { return Resources.MakePlaceholder(name); } }

        public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(); }

        public Object LoadAsset(string name) { return Resources.MakePlaceholder(name); }
        public Object Load(string name) { return LoadAsset(name); }
        /// <summary>
        /// The argument is ignored: assets already taken from the bundle stay alive, where Unity
        /// destroys them too when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
    }
}
