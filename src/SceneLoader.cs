using System;
using UnityEngine.SceneManagement;

public static class SceneLoader
{
	/// <summary>
	/// Loads the scene, on top of the open ones when _additive, and calls _onDone once it is loaded.
	/// </summary>
	public static void LoadScene(string _name, bool _additive = false, Action _onDone = null)
	{
		void OnLoaded(Scene _scene, LoadSceneMode _mode)
		{
			SceneManager.sceneLoaded -= OnLoaded;
			_onDone.SafeInvoke();
		}
		SceneManager.sceneLoaded += OnLoaded;
		SceneManager.LoadScene(_name, _additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
	}
}
