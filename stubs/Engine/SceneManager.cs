// Stand-in for UnityEngine.SceneManagement (the engine is not here): scenes are builders the host
// registers by name (RegisterScene). LoadScene waits for the end of the frame, as in the engine; a
// single load destroys every object not kept by DontDestroyOnLoad (prefabs stay), then builds the
// scene (Awake/OnEnable after the whole scene exists) and raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly string m_Name;
		readonly int m_Handle;

		internal Scene(string name, int handle) { m_Name = name; m_Handle = handle; }

		public string name { get { return m_Name; } }

		public int handle { get { return m_Handle; } }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<Scene> scenes = new List<Scene> { new Scene("", 1) };
		static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
		static int active, lastHandle = 1;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount { get { return scenes.Count; } }

		public static Scene GetActiveScene() { return scenes[active]; }

		public static Scene GetSceneAt(int index)
		{
			if (index < 0 || index >= scenes.Count) throw new ArgumentException("Invalid scene index " + index);
			return scenes[index];
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
		}

		/// <summary>Host API: the code that builds the named scene's objects.</summary>
		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		internal static bool HasPending { get { return pending.Count > 0; } }

		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				KeyValuePair<string, LoadSceneMode> p = pending[0];
				pending.RemoveAt(0);
				Load(p.Key, p.Value);
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in Engine.objects.ToArray())
				{
					if (!go.destroyed && (object)go.transform.parent == null && !go.dontDestroyOnLoad && !go.isPrefab)
						Engine.DestroyNow(go);
				}
				scenes.Clear();
			}
			Scene scene = new Scene(name, ++lastHandle);
			scenes.Add(scene);
			if (mode == LoadSceneMode.Single) active = 0;
			Engine.BeginBuild();
			try { builders[name](); }
			finally { Engine.EndBuild(); }
			try { sceneLoaded?.Invoke(scene, mode); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Reset()
		{
			builders.Clear();
			pending.Clear();
			scenes.Clear();
			scenes.Add(new Scene("", 1));
			active = 0;
			lastHandle = 1;
			sceneLoaded = null;
		}
	}
}
