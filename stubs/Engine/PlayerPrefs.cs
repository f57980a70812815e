// Stand-in for UnityEngine.PlayerPrefs (the engine is not here): typed key/value pairs kept in a JSON
// file under Application.persistentDataPath, written on every change and read again whenever that
// path changes.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Store s_Store;
		static string s_File;

		static Store Data
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_Store == null || file != s_File)
				{
					s_File = file;
					s_Store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
				}
				return s_Store;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }

		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }

		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }

		public static bool HasKey(string key)
		{
			Store d = Data;
			return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key) { Remove(key); Save(); }

		public static void DeleteAll()
		{
			Store d = Data;
			d.ints.Clear();
			d.floats.Clear();
			d.strings.Clear();
			Save();
		}

		public static void Save()
		{
			Store d = Data;
			File.WriteAllText(s_File, JsonConvert.SerializeObject(d));
		}

		static void Remove(string key)
		{
			Store d = Data;
			d.ints.Remove(key);
			d.floats.Remove(key);
			d.strings.Remove(key);
		}

		internal static void Reset() { s_Store = null; s_File = null; }
	}
}
