// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (the engine is not here): Load finds
// what the host registered under a path (prefabs, clips...), else reads the file <root>/<path>.<ext>
// into a new TextAsset. root is the project's src/Resources folder unless the host sets another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static string s_Root;

		/// <summary>Host API: the folder files are read from.</summary>
		public static string root
		{
			get { return s_Root ?? (s_Root = FindRoot()); }
			set { s_Root = value; }
		}

		/// <summary>Host API: makes asset the answer to Load(path).</summary>
		public static void Register(string path, Object asset) { registry[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (registry.TryGetValue(path, out Object asset) && !Object.IsNull(asset))
			{
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
				if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
				return null;
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (file.Length == 0 || !Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, file + ".*"))
			{
				if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) || Path.GetFileNameWithoutExtension(f) != file) continue;
				return new TextAsset(File.ReadAllBytes(f)) { name = file };
			}
			return null;
		}

		static string FindRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "src", "Resources");
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
		}

		internal static void Reset() { registry.Clear(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this("") { }

		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }

		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

		public string text
		{
			get
			{
				bool bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF;
				return bom ? Encoding.UTF8.GetString(m_Bytes, 3, m_Bytes.Length - 3) : Encoding.UTF8.GetString(m_Bytes);
			}
		}

		public override string ToString() { return text; }
	}
}
