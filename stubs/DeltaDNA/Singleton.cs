// Stand-in for DeltaDNA.Singleton<T> (the SDK is not here): Instance is the component of that type
// in the scene, or else a new object holding one, kept across scene loads.
using UnityEngine;

namespace DeltaDNA
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
					{
						GameObject go = new GameObject("(singleton) " + typeof(T));
						instance = go.AddComponent<T>();
						DontDestroyOnLoad(go);
					}
				}
				return instance;
			}
		}
	}
}
