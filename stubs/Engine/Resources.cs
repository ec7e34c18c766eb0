// Stand-in for UnityEngine.Resources and the assets it loads. Text assets are read from the
// game's Resources folder copied beside the build output (any extension). A path with no file
// is missing art: a prefab gives a blank placeholder GameObject, a sound a blank AudioClip, a
// texture a blank Texture.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_text;
        public TextAsset(string text) { m_text = text; }
        public string text { get { return m_text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_text); } }
    }

    public class Texture : Object
    {
        protected Texture() { }

        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Texture mainTexture = new Texture2D(256, 256);
    }

    /// <summary>A font whose glyphs are never drawn: asking for characters only records them.</summary>
    public class Font : Object
    {
        public Material material = new Material();
        public string requested = string.Empty;
        public void RequestCharactersInTexture(string characters) { requested += characters; }
    }

    public static class Resources
    {
        /// <summary>Folders searched for resources, the one beside the program first.</summary>
        public static readonly System.Collections.Generic.List<string> s_roots =
            new System.Collections.Generic.List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };

        public static string FindFile(string path)
        {
            foreach (string root in s_roots)
            {
                string full = Path.Combine(root, path);
                string dir = Path.GetDirectoryName(full);
                if (!Directory.Exists(dir)) continue;
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) return f;
            }
            return null;
        }

        public static Object Load(string path)
        {
            string file = FindFile(path);
            if (file != null)
            {
                TextAsset asset = new TextAsset(File.ReadAllText(file));
                asset.name = Path.GetFileName(path);
                return asset;
            }
            // A path with no file gives a placeholder here, unlike Unity, where Load returns null.
            GameObject go = GameObject.CreatePlaceholder(Path.GetFileName(path));
            GameObject.s_roots.Remove(go); // an asset, not part of the scene
            return go;
        }

        public static Object Load(string path, Type type)
        {
            // sounds and textures are not read: a clip or texture is a blank one named as its file
            if (type == typeof(AudioClip))
                return new AudioClip { name = Path.GetFileName(path) };
            if (type == typeof(Texture))
                return new Texture2D(0, 0) { name = Path.GetFileName(path) };
            Object o = Load(path);
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject) ((GameObject)o).DestroySelf();
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Does nothing here; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }
}
