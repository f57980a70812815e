// Stand-in for UnityEngine.PlayerPrefs (the engine is not here): float key/value pairs kept in a JSON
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
			public Dictionary<string, float> floats = new Dictionary<string, float>();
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

		public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }

		public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }

		static void Save()
		{
			Store d = Data;
			File.WriteAllText(s_File, JsonConvert.SerializeObject(d));
		}

		internal static void Reset() { s_Store = null; s_File = null; }
	}
}
