// Stand-in for the Unity engine's assets: Resources, AssetBundle, Caching, and blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	internal static class Placeholder
	{
		// A blank object of the asked type: engine assets (prefabs, art, sound) are not part of this project.
		// A prefab is a blank one (UnityEngine.Blank), holding what the code asks of it.
		internal static Object Create(Type type, string name, string path)
		{
			if(type == typeof(Object) || type == typeof(GameObject)) { return Blank.Prefab(path, name); }
			if(typeof(Component).IsAssignableFrom(type)) { return Blank.Prefab(path, name).GetComponent(type); }
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if(!loaded.TryGetValue(key, out Object asset) || asset == null)
			{
				asset = Placeholder.Create(systemTypeInstance, Path.GetFileName(path), path);
				loaded[key] = asset;
			}
			return asset;
		}
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load<T>(path)); }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static Object GetBuiltinResource(Type type, string path) { return Load(path, type); }
		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
	}

	// Any bytes make a bundle; what is asked of it by name comes back blank.
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		// Where the bundle was loaded from (its URL's path), which says what its blank assets hold.
		internal string source = "";
		static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();

		public static AssetBundle LoadFromMemory(byte[] binary) { return LoadFromMemory(binary, 0); }
		public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
		{
			if(binary == null) { return null; }
			var bundle = new AssetBundle { name = "bundle" + binary.Length };
			loadedBundles.Add(bundle);
			return bundle;
		}
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }

		public T LoadAsset<T>(string name) where T : Object { return (T)this.LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			string key = type.FullName + ":" + name;
			if(!this.assets.TryGetValue(key, out Object asset))
			{
				asset = Placeholder.Create(type, Path.GetFileNameWithoutExtension(name), this.source);
				this.assets[key] = asset;
			}
			return asset;
		}
		public T[] LoadAllAssets<T>() where T : Object { return new[] { this.LoadAsset<T>(this.name) }; }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if(unloadAllLoadedObjects) { foreach(Object o in this.assets.Values) { o.DestroyNow(); } }
			this.assets.Clear();
			loadedBundles.Remove(this);
			this.destroyed = true;
		}
	}

	public static class Caching
	{
		public static bool enabled { get; set; } = true;
		public static bool ready { get { return true; } }
		public static bool MarkAsUsed(string url, int version) { return true; }
		public static bool CleanCache() { return true; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.data = Encoding.UTF8.GetBytes(text ?? ""); }
		public string text { get { return Encoding.UTF8.GetString(this.data); } }
		public byte[] bytes { get { return this.data; } }
		public override string ToString() { return this.text; }
	}

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.Resize(width, height); }
		public bool Resize(int w, int h) { this.width = w; this.height = h; return true; }
		// Image decoding is the renderer's; the size is read from a PNG header when there is one.
		public bool LoadImage(byte[] data)
		{
			if(data == null || data.Length == 0) { return false; }
			if(data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				this.Resize(ReadBigEndian(data, 16), ReadBigEndian(data, 20));
			}
			return true;
		}
		static int ReadBigEndian(byte[] d, int o) { return d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { this.width = width; this.height = height; }
		public bool Create() { return true; }
		public void Release() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; } = new Texture2D(2, 2);
		public Rect rect { get; private set; } = new Rect(0f, 0f, 2f, 2f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" }; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		Material() { }
		public Shader shader { get; set; }
		public Color color { get { return this.GetColor("_Color"); } set { this.SetColor("_Color", value); } }
		public Texture mainTexture { get { return this.GetTexture("_MainTex"); } set { this.SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color value) { this.properties[name] = value; }
		public Color GetColor(string name) { return this.properties.TryGetValue(name, out object v) ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture value) { this.properties[name] = value; }
		public Texture GetTexture(string name) { return this.properties.TryGetValue(name, out object v) ? (Texture)v : null; }
	}

	public class Font : Object
	{
		public Font() { }
		public string[] fontNames { get; set; } = new string[0];
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public sealed class Mesh : Object
	{
		readonly Dictionary<int, int[]> indices = new Dictionary<int, int[]>();
		readonly Dictionary<int, MeshTopology> topologies = new Dictionary<int, MeshTopology>();
		public int[] GetIndices(int submesh) { return this.indices.TryGetValue(submesh, out int[] i) ? (int[])i.Clone() : new int[0]; }
		public void SetIndices(int[] values, MeshTopology topology, int submesh) { this.indices[submesh] = (int[])values.Clone(); this.topologies[submesh] = topology; }
	}
}
