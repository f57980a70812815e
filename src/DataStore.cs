using System.IO;
using UnityEngine;

/// <summary>
/// Keeps objects as JSON files.
/// </summary>
public static class DataStore
{
	public static string persistentDataPath
	{
		get { return Application.persistentDataPath; }
	}

	public static void Save(object _obj, string _path)
	{
		File.WriteAllText(_path, JsonUtility.ToJson(_obj));
	}

	/// <summary>
	/// Fills _target from the file; without a file _target stays as it is.
	/// </summary>
	public static void Load<T>(string _path, T _target)
	{
		if (File.Exists(_path))
		{
			JsonUtility.FromJsonOverwrite(File.ReadAllText(_path), _target);
		}
	}
}
