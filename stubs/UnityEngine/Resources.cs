// Stand-in for the Unity engine (UnityEngine): assets loaded from the Resources folder copied
// beside the program, textures, materials and shaders.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unload: in this stub it only creates a 4x4 Texture2D for .png and .jpg files and a TextAsset
    /// for any other file.
    /// </summary>
    public static class Resources
    {
        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>The path has no extension, as in the engine; pictures load as Texture2D, other files as TextAsset.</summary>
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            byte[] bytes = File.ReadAllBytes(file);
            Object asset;
            if (file.EndsWith(".png") || file.EndsWith(".jpg"))
            {
                Texture2D tex = new Texture2D(4, 4);
                tex.LoadImage(bytes);
                asset = tex;
            }
            else
            {
                asset = new TextAsset(bytes);
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static void UnloadUnusedAssets()
        {
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset)
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public byte[] Bytes { get; private set; }

        /// <summary>Keeps the bytes and takes a PNG's size from its header; false for data that is no PNG or JPEG.</summary>
        public bool LoadImage(byte[] data)
        {
            Bytes = data;
            bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            // Only a PNG's size is read, so a JPEG keeps the 4x4 it was created with, unlike
            // Unity, where LoadImage resizes the texture to the decoded image for both formats.
            if (png)
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return png || data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Always returns a new shader, unlike Unity, where Find returns null for a name it
            // does not know.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; private set; }
        public Texture mainTexture { get; set; }
    }
}
