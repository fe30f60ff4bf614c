// Stands in for UnityEngine.Resources, AssetBundle, Caching and the asset types (TextAsset, Texture,
// Texture2D, RenderTexture, Sprite, Font) plus Camera. Assets are files: text (.xml .txt .bytes .json),
// blank image placeholders (.png .jpg), fonts (.ttf .otf) and prefabs (.prefab: component type names, one a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static partial class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance) { return File(Path.Combine(AppContext.BaseDirectory, "Resources", path), systemTypeInstance); }

		// Loads the asset stored at file (with or without its extension) as type; null when there is none.
		internal static Object File(string file, Type type)
		{
			bool text = type.IsAssignableFrom(typeof(TextAsset)), image = type.IsAssignableFrom(typeof(Sprite)) || type.IsAssignableFrom(typeof(Texture2D));
			bool font = type.IsAssignableFrom(typeof(Font)), prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			// The empty extension is tried first, so a path that names its extension still loads,
			// while Unity's Resources.Load finds nothing for such a path.
			foreach (var ext in new[] { "", ".prefab", ".xml", ".txt", ".bytes", ".json", ".csv", ".png", ".jpg", ".ttf", ".otf" })
			{
				var f = Exact(file + ext);
				var kind = Path.GetExtension(f).ToLowerInvariant();
				if (!System.IO.File.Exists(f))
					continue;
				var key = Path.GetFullPath(f) + "|" + (kind == ".prefab" ? "" : type.Name);
				if (!cache.TryGetValue(key, out var o) || !o)
				{
					var name = Path.GetFileNameWithoutExtension(f);
					if (kind == ".prefab" && prefab)
						o = Player.Make(name, Array.ConvertAll(Array.FindAll(System.IO.File.ReadAllLines(f), l => l.Trim().Length > 0 && !l.StartsWith("#")), l => Find(l.Trim())));
					else if ((kind == ".png" || kind == ".jpg") && image)
						o = type == typeof(Sprite) ? new Sprite(new Texture2D(2, 2) { name = name }) { name = name } : (Object)new Texture2D(2, 2) { name = name };
					else if ((kind == ".ttf" || kind == ".otf") && font)
						o = new Font(name);
					else if (kind != ".prefab" && kind != ".png" && kind != ".jpg" && text)
						o = new TextAsset { name = name, bytes = System.IO.File.ReadAllBytes(f) };
					else
						continue;
					cache[key] = o;
				}
				if (o is GameObject g && type != typeof(Object) && type != typeof(GameObject))
					return g.GetComponent(type);
				return o;
			}
			return null;
		}

		// Asset paths are case-insensitive, as in Unity: the existing file whose path matches, else path.
		static string Exact(string path)
		{
			var dir = Path.GetDirectoryName(path);
			if (System.IO.File.Exists(path) || string.IsNullOrEmpty(dir))
				return path;
			dir = Directory.Exists(dir) ? dir : Exact(dir);
			if (Directory.Exists(dir))
				foreach (var e in Directory.EnumerateFileSystemEntries(dir))
					if (string.Equals(Path.GetFileName(e), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase))
						return e;
			return path;
		}

		// A type name from a prefab file, looked up in every loaded assembly.
		internal static Type Find(string name)
		{
			if (types.TryGetValue(name, out var t))
				return t;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				if ((t = a.GetType(name)) != null)
					return types[name] = t;
			throw new TypeLoadException("Prefab component type not found: " + name);
		}
	}

	public partial class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
	}

	public partial class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// These do nothing here, while Unity's ReadPixels copies from the active RenderTexture and
		/// Apply uploads the pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

		public void Apply() { }
	}

	public partial class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		internal Sprite(Texture2D texture) { this.texture = texture; }

		/// <summary>
		/// Rect and pivot are ignored and the sprite covers the whole texture, unlike Unity, which
		/// uses both.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture) { name = texture.name }; }
	}

	public partial class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public partial class Camera : Behaviour
	{
		public RenderTexture targetTexture;

		public void Render() { }
	}

	/// <summary>A bundle is a folder; its assets are the files in it.</summary>
	public partial class AssetBundle : Object
	{
		string dir;

		public static AssetBundle LoadFromFile(string path) { return Directory.Exists(path) ? new AssetBundle { dir = path, name = Path.GetFileName(path) } : null; }

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

		public Object LoadAsset(string name, Type type) { return dir == null ? null : Resources.File(Path.Combine(dir, Path.GetFileName(name)), type); }

		/// <summary>
		/// The argument is ignored and only later loads stop, while Unity with true also destroys
		/// the objects already loaded.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { dir = null; }
	}

	public static partial class Caching
	{
		internal static string Folder(string url, int version)
		{
			var s = new StringBuilder();
			foreach (var c in url)
				s.Append(char.IsLetterOrDigit(c) ? c : '_');
			return Path.Combine(Application.temporaryCachePath, "Cache", s + "_" + version);
		}

		public static bool IsVersionCached(string url, int version) { return Directory.Exists(Folder(url, version)); }

		public static bool CleanCache()
		{
			var d = Path.Combine(Application.temporaryCachePath, "Cache");
			if (Directory.Exists(d))
				Directory.Delete(d, true);
			return true;
		}
	}
}
