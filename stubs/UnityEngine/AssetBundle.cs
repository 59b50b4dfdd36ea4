// Stand-in for the Unity engine API: AssetBundle read from a zip (png -> Texture2D/Sprite, wav -> AudioClip), its load request, and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();
        readonly Dictionary<Texture2D, Sprite> sprites = new Dictionary<Texture2D, Sprite>();

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => Host.Track(new AssetBundleCreateRequest { path = path });

        internal static AssetBundle Read(string path)
        {
            try
            {
                var bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
                using ZipArchive zip = ZipFile.OpenRead(path);
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (e.Name == "") continue;
                    byte[] data;
                    using (var s = e.Open()) using (var m = new MemoryStream()) { s.CopyTo(m); data = m.ToArray(); }
                    string ext = Path.GetExtension(e.Name).ToLowerInvariant(), n = Path.GetFileNameWithoutExtension(e.Name);
                    // Only .png and .wav zip entries become assets here, loaded as Texture2D and
                    // AudioClip, whereas Unity reads its own bundle format, which can hold any
                    // asset type.
                    Object asset = ext == ".png" ? new Texture2D(BE(data, 16), BE(data, 20)) : ext == ".wav" ? Wav(n, data) : null;
                    if (asset == null) continue;
                    asset.name = n;
                    bundle.assets.Add(asset);
                }
                return bundle;
            }
            catch (Exception)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
        }

        static int BE(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        static AudioClip Wav(string n, byte[] b)
        {
            int channels = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34), samples = 0;
            for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
                if (b[i] == 'd' && b[i + 1] == 'a' && b[i + 2] == 't' && b[i + 3] == 'a') { samples = BitConverter.ToInt32(b, i + 4) / Math.Max(1, channels * bits / 8); break; }
            return AudioClip.Create(n, samples, channels, rate, false);
        }

        Object AsType(Object a, Type t)
        {
            if (t.IsInstanceOfType(a)) return a;
            // Asking for a Sprite turns any png texture into a full-size, centred sprite, made
            // once and cached per texture, whereas Unity returns only sprites stored in the
            // bundle.
            if (t == typeof(Sprite) && a is Texture2D tex)
            {
                if (!sprites.TryGetValue(tex, out Sprite s))
                {
                    sprites[tex] = s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    s.name = tex.name;
                }
                return s;
            }
            return null;
        }

        public Object[] LoadAllAssets() => assets.ToArray();
        public T[] LoadAllAssets<T>() where T : Object
        {
            var l = new List<T>();
            foreach (Object a in assets) if (AsType(a, typeof(T)) is T t) l.Add(t);
            return l.ToArray();
        }
        public T LoadAsset<T>(string name) where T : Object
        {
            foreach (Object a in assets) if (string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase) && AsType(a, typeof(T)) is T t) return t;
            return null;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal string path;
        public AssetBundle assetBundle { get; private set; }
        internal override void Step() { assetBundle = AssetBundle.Read(path); base.Step(); }
    }

    public sealed class Caching
    {
        // Bundles are read straight from their files here, so there is no download cache to empty.
        public static bool ClearCache() => true;
    }
}
