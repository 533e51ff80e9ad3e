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
		internal static Object Create(Type type, string name)
		{
			if(type == typeof(Object) || type == typeof(GameObject)) { return new GameObject(name, true); }
			if(typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name, true);
				return go.AddComponent(type);
			}
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if(!loaded.TryGetValue(key, out Object asset) || asset == null)
			{
				asset = Placeholder.Create(systemTypeInstance, Path.GetFileName(path));
				loaded[key] = asset;
			}
			return asset;
		}
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load<T>(path)); }
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static Object[] LoadAll(string path, Type systemTypeInstance) { return new Object[0]; }
		public static T GetBuiltinResource<T>(string path) where T : Object { return Load<T>(path); }
		public static Object GetBuiltinResource(Type type, string path) { return Load(path, type); }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
	}

	// Any bytes make a bundle; what is asked of it by name comes back blank.
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();

		public bool isStreamedSceneAssetBundle { get { return false; } }
		public Object mainAsset { get { return this.LoadAsset(this.name); } }

		public static AssetBundle LoadFromMemory(byte[] binary) { return LoadFromMemory(binary, 0); }
		public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
		{
			if(binary == null) { return null; }
			var bundle = new AssetBundle { name = "bundle" + binary.Length };
			loadedBundles.Add(bundle);
			return bundle;
		}
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc) { return new AssetBundleCreateRequest(LoadFromMemory(binary, crc)); }
		public static AssetBundle LoadFromFile(string path)
		{
			if(!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			AssetBundle bundle = LoadFromMemory(File.ReadAllBytes(path));
			bundle.name = Path.GetFileName(path);
			return bundle;
		}
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(LoadFromFile(path)); }
		public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { return loadedBundles.ToArray(); }
		public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach(AssetBundle b in loadedBundles.ToArray()) { b.Unload(unloadAllObjects); } }

		public T LoadAsset<T>(string name) where T : Object { return (T)this.LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name) { return this.LoadAsset(name, typeof(Object)); }
		public Object LoadAsset(string name, Type type)
		{
			string key = type.FullName + ":" + name;
			if(!this.assets.TryGetValue(key, out Object asset))
			{
				asset = Placeholder.Create(type, Path.GetFileNameWithoutExtension(name));
				this.assets[key] = asset;
			}
			return asset;
		}
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(this.LoadAsset<T>(name)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(this.LoadAsset(name, type)); }
		public T[] LoadAllAssets<T>() where T : Object { return new[] { this.LoadAsset<T>(this.name) }; }
		public Object[] LoadAllAssets() { return new[] { this.LoadAsset(this.name) }; }
		public Object[] LoadAllAssets(Type type) { return new[] { this.LoadAsset(this.name, type) }; }
		public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { return new AssetBundleRequest(this.LoadAsset<T>(this.name)); }
		public bool Contains(string name) { return true; }
		public string[] GetAllAssetNames() { return new string[0]; }
		public string[] GetAllScenePaths() { return new string[0]; }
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
		public static bool compressionEnabled { get; set; }
		public static bool MarkAsUsed(string url, int version) { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
		public static bool CleanCache() { return true; }
		public static bool ClearCache() { return true; }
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

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels = new Color[4];
		public Texture2D() { }
		public Texture2D(int width, int height) { this.Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.Resize(width, height); }
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(ArrayOf(Color.white, 16)); return t; } }
		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels(ArrayOf(Color.black, 16)); return t; } }
		static Color[] ArrayOf(Color c, int n) { var a = new Color[n]; for(int i = 0; i < n; i++) { a[i] = c; } return a; }
		public bool Resize(int w, int h) { this.width = w; this.height = h; this.pixels = new Color[Math.Max(0, w * h)]; return true; }
		public Color GetPixel(int x, int y) { return this.pixels[Mathf.Clamp(y, 0, this.height - 1) * this.width + Mathf.Clamp(x, 0, this.width - 1)]; }
		public void SetPixel(int x, int y, Color color) { if(x >= 0 && y >= 0 && x < this.width && y < this.height) { this.pixels[y * this.width + x] = color; } }
		public Color[] GetPixels() { return (Color[])this.pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, this.pixels, Math.Min(colors.Length, this.pixels.Length)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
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
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; } = new Texture2D(2, 2);
		public Rect rect { get; private set; } = new Rect(0f, 0f, 2f, 2f);
		public Vector2 pivot { get; private set; } = new Vector2(1f, 1f);
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(this.rect.width / this.pixelsPerUnit, this.rect.height / this.pixelsPerUnit, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			this.shader = source.shader;
			this.name = source.name;
			foreach(var p in source.properties) { this.properties[p.Key] = p.Value; }
		}
		Material() { }
		public Shader shader { get; set; }
		public Color color { get { return this.GetColor("_Color"); } set { this.SetColor("_Color", value); } }
		public Texture mainTexture { get { return this.GetTexture("_MainTex"); } set { this.SetTexture("_MainTex", value); } }
		public int renderQueue { get; set; } = 2000;
		public bool HasProperty(string name) { return this.properties.ContainsKey(name); }
		public void SetColor(string name, Color value) { this.properties[name] = value; }
		public Color GetColor(string name) { return this.properties.TryGetValue(name, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string name, float value) { this.properties[name] = value; }
		public float GetFloat(string name) { return this.properties.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetInt(string name, int value) { this.properties[name] = value; }
		public void SetTexture(string name, Texture value) { this.properties[name] = value; }
		public Texture GetTexture(string name) { return this.properties.TryGetValue(name, out object v) ? (Texture)v : null; }
		public void SetVector(string name, Vector4 value) { this.properties[name] = value; }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
		public string[] fontNames { get; set; } = new string[0];
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get { return (int)(this.length * this.frequency); } }
		public int frequency { get; set; } = 44100;
		public int channels { get; set; } = 2;
		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public sealed class Mesh : Object
	{
		readonly Dictionary<int, int[]> indices = new Dictionary<int, int[]>();
		readonly Dictionary<int, MeshTopology> topologies = new Dictionary<int, MeshTopology>();
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get { return this.GetIndices(0); } set { this.SetIndices(value, MeshTopology.Triangles, 0); } }
		public int subMeshCount { get; set; } = 1;
		public Bounds bounds { get; set; }
		public int[] GetIndices(int submesh) { return this.indices.TryGetValue(submesh, out int[] i) ? (int[])i.Clone() : new int[0]; }
		public void SetIndices(int[] values, MeshTopology topology, int submesh) { this.indices[submesh] = (int[])values.Clone(); this.topologies[submesh] = topology; }
		public MeshTopology GetTopology(int submesh) { return this.topologies.TryGetValue(submesh, out MeshTopology t) ? t : MeshTopology.Triangles; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Clear() { this.indices.Clear(); this.vertices = new Vector3[0]; }
	}
}
